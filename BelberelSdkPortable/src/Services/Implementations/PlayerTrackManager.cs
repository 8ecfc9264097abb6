/*
 * Connects the player's audio, subtitle and quality track managers to the PlayerModel and saves
 * the user's language choices remotely. InitializeTrackManagers stores the model and resolves the
 * three managers only while the player scope is alive. OnTracksLoaded then fills the managers and
 * copies their tracks, selected indices and option visibility into the model. The Select methods
 * forward to a manager and mirror its selection; for language tracks they also save the preferred
 * language through the user API in the background. DestroyTrackManagers nulls the managers, so
 * InitializeTrackManagers must run again before the other methods are used.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using System.Collections.Generic;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Video.Contracts.Messages;
using System.Threading.Tasks;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PlayerTrackManager : IPlayerTrackManager
    {
        /// <summary>
        /// Passed to each manager's OnTracksLoaded; it starts as an empty array and is replaced by
        /// callers.
        /// </summary>
        public MediaTrackResult[] MediaTracks { get; set; }

        private readonly IPlayerManagerService playerManagerService;
        private readonly IBelberelUserApiService belberelUserApiService;
        private readonly IResponseHandler responseHandler;
        private IAudioManager audioManager;
        private IQualitiesManager qualitiesManager;
        private ISubtitlesManager subtitlesManager;
        private PlayerModel playerModel;


        public PlayerTrackManager(IPlayerManagerService playerManagerService,
                                  IBelberelUserApiService belberelUserApiService,
                                  IResponseHandler responseHandler)
        {
            this.playerManagerService = playerManagerService;
            this.belberelUserApiService = belberelUserApiService;
            this.responseHandler = responseHandler;
            MediaTracks = new MediaTrackResult[] { };
        }

        /// <summary>
        /// czyści managery 
        /// </summary>
        public void DestroyTrackManagers()
        {
            audioManager = null;
            qualitiesManager = null;
            subtitlesManager = null;
        }

        /// <summary>
        /// pobiera managery
        /// </summary>
        /// <param name="playerModel"></param>
        public void InitializeTrackManagers(PlayerModel playerModel)
        {
            this.playerModel = playerModel;
            // The model is stored even when the scope is not alive, but the managers then stay as
            // they were, which is null after DestroyTrackManagers.
            if (!playerManagerService.PlayerScopeIsLife) return;

            audioManager = playerManagerService.Resolve<IAudioManager>();
            subtitlesManager = playerManagerService.Resolve<ISubtitlesManager>();
            qualitiesManager = playerManagerService.Resolve<IQualitiesManager>();
        }

        /// <summary>
        /// uaktualnia modele ścieżek i przypisuje je do managerów i do PlayerModel
        /// </summary>
        /// <param name="subtitlesNames"></param>
        /// <param name="qualities"></param>
        /// <param name="audioNames"></param>
        public void OnTracksLoaded(IEnumerable<string> subtitlesNames, IEnumerable<string> audioNames, IEnumerable<QualityModel> qualities)
        {
            // All three managers must have been resolved by InitializeTrackManagers before this
            // runs.
            audioManager.OnTracksLoaded(audioNames, MediaTracks);
            subtitlesManager.OnTracksLoaded(subtitlesNames, MediaTracks);
            qualitiesManager.OnTracksLoaded(qualities, MediaTracks);

            // Each list is copied into a new collection, so the model does not share the managers'
            // own lists.
            playerModel.AudioSettings.Tracks = new ThreadSafeObservableCollection<TrackModel>(audioManager.Tracks);
            playerModel.SubtitleSettings.Tracks = new ThreadSafeObservableCollection<TrackModel>(subtitlesManager.Tracks);
            playerModel.QualitySettings.Tracks = new ThreadSafeObservableCollection<TrackModel>(qualitiesManager.Tracks);

            // When a manager has no selected track, index 0 is used.
            playerModel.AudioSettings.SelectedTrackIndex = audioManager.SelectedTrack?.Index ?? 0;
            playerModel.SubtitleSettings.SelectedTrackIndex = subtitlesManager.SelectedTrack?.Index ?? 0;
            playerModel.QualitySettings.SelectedTrackIndex = qualitiesManager.SelectedTrack?.Index ?? 0;

            // An option is shown only when there is a real choice (two or more tracks), and the
            // options icon whenever any option is shown.
            playerModel.IsAudioOptionVisible = audioManager.Tracks.Count > 1;
            playerModel.IsSubtitlesOptionVisible = subtitlesManager.Tracks.Count > 1;
            playerModel.IsQualityOptionVisible = qualitiesManager.Tracks.Count > 1;
            playerModel.IsOptionsIconVisible = playerModel.IsAudioOptionVisible || playerModel.IsSubtitlesOptionVisible || playerModel.IsQualityOptionVisible;
        }

        public void SelectAudio(TrackModel trackModel)
        {
            audioManager.SelectAudio(trackModel);
            playerModel.AudioSettings.SelectedTrackIndex = audioManager.SelectedTrack?.Index ?? 0;
            // The save is fire-and-forget: the local selection is already done, and the caller
            // neither waits for nor sees the API result.
            if (trackModel is LanguageTrackModel languageTrackModel)
                Task.Run(async () => await SetDefaultAudioSettingsAsync(languageTrackModel.LanguageCode, trackModel.SubType));

        }
        public void SelectSubtitles(TrackModel trackModel)
        {
            subtitlesManager.SelectSubtitles(trackModel);
            playerModel.SubtitleSettings.SelectedTrackIndex = subtitlesManager.SelectedTrack?.Index ?? 0;
            if (trackModel is LanguageTrackModel languageTrackModel)
                Task.Run(async () => await SetDefaultSubtitlesSettingsAsync(languageTrackModel.LanguageCode, trackModel.SubType));
        }

        /// <summary>
        /// Quality choices are applied locally only; no user attribute is saved for them.
        /// </summary>
        public void SelectQuality(TrackModel trackModel)
        {
            qualitiesManager.SelectQuality(trackModel);
            playerModel.QualitySettings.SelectedTrackIndex = qualitiesManager.SelectedTrack?.Index ?? 0;
        }

        /// <summary>
        /// Stores the preferred audio language and subtype as user attributes; subType may be null
        /// and is sent as such.
        /// </summary>
        public async Task SetDefaultAudioSettingsAsync(string language, MediaTrackSubtype? subType)
        {
            var response = await belberelUserApiService.SetUserAttributesAsync(new SetUserAttributesArgs
            {
                Attributes = new Dictionary<string, object>
                {
                    { "User_PreferredAudioLanguage", language },
                    { "User_PreferredAudioSubType",  subType }
                }
            });


            // The empty callback means nothing further happens after the response is handled.
            await responseHandler.HandleAsync(response, () => { });

        }

        /// <summary>
        /// A null, empty or whitespace language also sets the captions-disabled attribute to true.
        /// </summary>
        public async Task SetDefaultSubtitlesSettingsAsync(string language, MediaTrackSubtype? subType)
        {
            var response = await belberelUserApiService.SetUserAttributesAsync(new SetUserAttributesArgs
            {
                Attributes = new Dictionary<string, object>
                {
                    { "User_PreferredCaptionsLanguage", language },
                    { "User_PreferredCaptionsSubType",  subType },
                    { "User_CaptionsDisabled", string.IsNullOrWhiteSpace(language)}
                }
            });

            await responseHandler.HandleAsync(response, () => { });
        }
    }
}
