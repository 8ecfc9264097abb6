using Android.Media;
using Autofac;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Lib.Droid.AppStart;
using Com.Google.Android.Exoplayer2.Source;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Lib.Droid.AppStart;
using Jaldavel.Tests.Portable;
using Xunit;

namespace Jaldavel.Tests.BelberelDroid
{
    public class DroidErrorParserTests
    {
        private static IContainer Build()
        {
            var container = PortableContainer.Build("en", b =>
            {
                b.RegisterModule(new DordenorSdkLibDroidModule());
                b.RegisterModule(new BelberelSdkLibDroidModule());
            });
            container.Resolve<IStringsService>().RegisterStrings("sdk", typeof(DroidErrorParserTests).Assembly, "en", "BelberelDroid.Strings");
            return container;
        }

        [Fact]
        public void BehindLiveWindowGivesItsCodeAndMessageAndAsksToReinitialize()
        {
            using (var container = Build())
            {
                var error = container.Resolve<IErrorParser>().Parse(new BehindLiveWindowException());

                Assert.Equal(131, error.Code);
                Assert.Equal("The live stream moved on (-131)", error.Message);
                Assert.True(error.ShouldReinitializePlayback);
            }
        }

        [Fact]
        public void UnableToConnectIsNoInternetConnection()
        {
            using (var container = Build())
            {
                var error = container.Resolve<IErrorParser>().Parse(new Java.Lang.Exception("Unable to connect to http://127.0.0.1/live.mpd"));

                Assert.Equal(198, error.Code);
                Assert.Equal("No internet connection", error.Message);
                Assert.False(error.ShouldReinitializePlayback);
            }
        }

        [Fact]
        public void UnknownErrorIsCode199()
        {
            using (var container = Build())
            {
                var error = container.Resolve<IErrorParser>().Parse(new Java.Lang.Exception("boom"));

                Assert.Equal(199, error.Code);
                Assert.Equal("Playback failed (-199)", error.Message);
            }
        }

        [Fact]
        public void UnopenedDrmSessionIsRetriedThreeTimes()
        {
            using (var container = Build())
            {
                var parser = container.Resolve<IErrorParser>();
                var cause = new MediaCodec.CryptoException(MediaCodecCryptoErrorType.SessionNotOpened, "session");

                for (var attempt = 0; attempt < 3; attempt++)
                {
                    Assert.True(parser.Parse(new Java.Lang.Exception(cause)).ShouldReinitializePlayback);
                }

                var error = parser.Parse(new Java.Lang.Exception(cause));
                Assert.Equal(164, error.Code);
                Assert.False(error.ShouldReinitializePlayback);
            }
        }

        [Fact]
        public void NonObjectErrorGivesEmptyError()
        {
            using (var container = Build())
            {
                var error = container.Resolve<IErrorParser>().Parse("not an exception");

                Assert.Equal(0, error.Code);
                Assert.Null(error.Message);
            }
        }
    }
}
