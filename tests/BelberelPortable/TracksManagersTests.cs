/*
 * Audio and subtitle tracks as the player reports them: names parsed to languages, the user's preferred track chosen, "off" first for subtitles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Services;
using Dordenor.Video.Contracts.Messages;
using Xunit;

namespace Jaldavel.Tests.BelberelPortable
{
    public class TracksManagersTests
    {
        private readonly IPlayerLogic playerLogic = DispatchProxy.Create<IPlayerLogic, PlayerLogicRecorder>();

        private List<string> PlayerCalls => ((PlayerLogicRecorder)(object)this.playerLogic).Calls;

        private T Resolve<T>()
        {
            return BelberelPortableContainer.Build(b => b.RegisterInstance(this.playerLogic).As<IPlayerLogic>()).Resolve<T>();
        }

        [Fact]
        public void PreferredAudioLanguageAndKindIsSelectedInThePlayer()
        {
            var audio = this.Resolve<IAudioManager>();
            audio.SetDefaultAudio(new Dictionary<string, object> { ["User_PreferredAudioLanguage"] = "eng", ["User_PreferredAudioSubType"] = "AudioDescription" });

            audio.OnTracksLoaded(
                new[] { "pol, 2ch, 48000Hz, id:1", "eng, 2ch, 48000Hz, id:2", "eng, 6ch, 48000Hz, id:3" },
                new[]
                {
                    new MediaTrackResult { Type = MediaTrackType.Audio, Language = "pol", Subtype = MediaTrackSubtype.NotSet },
                    new MediaTrackResult { Type = MediaTrackType.Audio, Language = "eng", Subtype = MediaTrackSubtype.NotSet },
                    new MediaTrackResult { Type = MediaTrackType.Audio, Language = "eng", Subtype = MediaTrackSubtype.AudioDescription }
                });

            Assert.Equal(new[] { "pol", "eng", "eng" }, audio.Tracks.Cast<LanguageTrackModel>().Select(t => t.LanguageCode));
            Assert.Equal("English - audio description", audio.Tracks[2].Name);
            Assert.Equal(2, audio.SelectedTrack.Index);
            Assert.Equal(MediaTrackSubtype.AudioDescription, audio.SelectedTrack.SubType);
            Assert.Equal(new[] { "SelectAudioTrack(2)" }, this.PlayerCalls);
        }

        [Fact]
        public void SubtitlesStartWithOffAndStayOffWhenCaptionsAreDisabled()
        {
            var subtitles = this.Resolve<ISubtitlesManager>();
            subtitles.SetDefaultSubtitles(new Dictionary<string, object> { ["User_PreferredCaptionsLanguage"] = "pol", ["User_CaptionsDisabled"] = true });

            subtitles.OnTracksLoaded(new[] { "pol", "eng" }, new MediaTrackResult[0]);

            Assert.False(subtitles.AreDefaultSubtitlesEnabled);
            Assert.Equal(new[] { null, "pol", "eng" }, subtitles.Tracks.Cast<LanguageTrackModel>().Select(t => t.LanguageCode));
            Assert.Equal("Off", subtitles.SelectedTrack.Name);

            subtitles.SelectSubtitles(subtitles.Tracks[2]);

            Assert.Equal(new[] { "HideSubtitles()", "SelectSubtitles(1)" }, this.PlayerCalls);
        }

        public class PlayerLogicRecorder : DispatchProxy
        {
            public List<string> Calls { get; } = new List<string>();

            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                this.Calls.Add($"{targetMethod.Name}({string.Join(",", args ?? new object[0])})");

                return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null;
            }
        }
    }
}
