/*
 * Sends one analytics event per 10% progress milestone for the current asset, each at most once
 * until the asset changes. NotifyAssetChange must come first: it resets the ten sent flags and
 * sets the title, and progress reported before it is ignored.
 */
using System;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class VideoProgressAnalitics : IVideoProgressAnalitics
    {
        protected readonly IAnaliticsService analiticsService;

        private string assetTitle;
        private bool[] progressThresholdsSent;

        public VideoProgressAnalitics(IAnaliticsService analiticsService)
        {
            this.analiticsService = analiticsService;
        }

        public void NotifyAssetChange(string assetTitle)
        {
            this.progressThresholdsSent = new bool[10];
            this.assetTitle = assetTitle;
        }


        public void TrySendVideoProgress(double percentageProgress)
        {
            // Convert.ToInt32 rounds to the nearest integer with halves to even, so 29.6 becomes
            // 30 and sends the 30% event, flag index 2.
            var intProgress = Convert.ToInt32(percentageProgress);

            if (intProgress <= 0 || intProgress > 100 || this.assetTitle == null)
            {
                return;
            }

            if ((intProgress % 10 == 0 && this.progressThresholdsSent[(intProgress / 10) - 1] == false))
            {
                this.progressThresholdsSent[(intProgress / 10) - 1] = true;
                analiticsService.SendEvent("player_video", string.Format("{0} {1}", "percent played", intProgress), this.assetTitle);
            }
        }
    }
}
