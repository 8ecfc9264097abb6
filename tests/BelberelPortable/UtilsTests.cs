/*
 * Rules the portable SDK's jobs rest on: programme status against the clock, progress, and the CAP signature hash.
 */
using System;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Portable.Utils;
using Xunit;

namespace Jaldavel.Tests.BelberelPortable
{
    public class UtilsTests
    {
        [Fact]
        public void ProgrammeStatusFollowsTheClock()
        {
            var now = DateTimeOffset.Now;

            Assert.Equal(AssetType.EpgPast, EpgUtil.GetAssetStatus(now.AddHours(-2), now.AddHours(-1)));
            Assert.Equal(AssetType.EpgLive, EpgUtil.GetAssetStatus(now.AddHours(-1), now.AddHours(1)));
            Assert.Equal(AssetType.EpgFuture, EpgUtil.GetAssetStatus(now.AddHours(1), now.AddHours(2)));
            Assert.True(EpgUtil.CheckIfAssetIsCurrent(now.AddMinutes(-1), now.AddMinutes(1)));
            Assert.False(EpgUtil.CheckIfAssetIsCurrent(now.AddHours(-2), now.AddMinutes(-1)));
        }

        [Fact]
        public void ProgressIsTheElapsedShareKeptWithinZeroAndOne()
        {
            var now = DateTimeOffset.Now;

            Assert.InRange(EpgUtil.GetProgressValue(now.AddMinutes(-30), now.AddMinutes(30)), 0.49, 0.51);
            Assert.Equal(1, EpgUtil.GetProgressValue(now.AddHours(-2), now.AddHours(-1)));
            Assert.Equal(0, EpgUtil.GetProgressValue(now.AddHours(1), now.AddHours(2)));
            Assert.Equal(0, EpgUtil.GetProgressValue(now, now));
        }

        [Fact]
        public void Sha1IsLowercaseHexOfUtf8Text()
        {
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", CryptoUtil.GetSha1("abc"));
            Assert.Equal("da39a3ee5e6b4b0d3255bfef95601890afd80709", CryptoUtil.GetSha1(null));
        }

        [Fact]
        public void ErrorCodeSuffixCarriesTheErrorNumber()
        {
            Assert.Equal(" (105)", StringsUtil.BuildErrorCodeString(PlayerError.ApiError));
        }
    }
}
