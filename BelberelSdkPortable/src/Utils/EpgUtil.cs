/*
 * Where a programme stands against the current time: live or not, progress, status and the play button it gets.
 */
using System;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Portable.Data;

namespace Belberel.Sdk.Portable.Utils
{
    public static class EpgUtil
    {
        public static BelberelSdkConfiguration AppConfiguration { get; set; }

        public static bool CheckIfAssetIsCurrent(DateTimeOffset start, DateTimeOffset stop)
        {
            var now = DateTimeOffset.Now;

            return start <= now && now < stop;
        }

        public static double GetProgressValue(DateTimeOffset start, DateTimeOffset stop)
        {
            var duration = (stop - start).TotalSeconds;
            if (duration <= 0)
            {
                return 0;
            }

            var progress = (DateTimeOffset.Now - start).TotalSeconds / duration;

            return Math.Max(0, Math.Min(1, progress));
        }

        public static AssetType GetAssetStatus(DateTimeOffset start, DateTimeOffset stop)
        {
            var now = DateTimeOffset.Now;
            if (now < start)
            {
                return AssetType.EpgFuture;
            }

            return now < stop ? AssetType.EpgLive : AssetType.EpgPast;
        }

        public static PlayButtonType CalculatePlayButtonType(ITvGuideTileModel asset, bool isLoggedIn)
        {
            if (asset == null)
            {
                return PlayButtonType.None;
            }

            var status = ((ITileProgress)asset).AssetType == AssetType.Vod ? AssetType.Vod : GetAssetStatus(asset.Start, asset.Stop);
            if (status == AssetType.EpgFuture)
            {
                return PlayButtonType.None;
            }

            if (!asset.CanPlay || (!isLoggedIn && AppConfiguration?.CanGuestPlay != true))
            {
                return PlayButtonType.Unavailable;
            }

            switch (status)
            {
                case AssetType.EpgLive:
                    return asset.IsWatched ? PlayButtonType.LiveWatching : PlayButtonType.Live;
                case AssetType.Vod:
                    return asset.IsWatched ? PlayButtonType.VodWatching : PlayButtonType.Vod;
                default:
                    return asset.IsWatched ? PlayButtonType.PastWatching : PlayButtonType.Past;
            }
        }
    }
}
