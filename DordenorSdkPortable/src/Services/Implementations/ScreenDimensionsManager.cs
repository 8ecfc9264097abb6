/*
 * Caches screen size in device-independent units and in pixels, asking IScreenDimensionsService
 * for each value on its first read only and reusing it afterward. DeviceDensity is not fetched but
 * derived from the two cached heights, and is capped by maxDeviceDensity on each read.
 */
using System;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class ScreenDimensionsManager : IScreenDimensionsManager
    {
        protected readonly IScreenDimensionsService screenDimensionsService;

        /// <summary>
        /// Null means not yet fetched; nothing in this class clears a value once set, so later
        /// changes in screen size are not seen.
        /// </summary>
        protected double? screenWidthDIu;
        protected double? screenHeightDIu;
        protected double? screenWidthPx;
        protected double? screenHeightPx;
        protected double? deviceDensity;

        /// <summary>
        /// Upper bound for DeviceDensity; at double.MaxValue it caps nothing unless a subclass
        /// lowers it.
        /// </summary>
        protected double maxDeviceDensity = double.MaxValue;

        public ScreenDimensionsManager(IScreenDimensionsService screenDimensionsService)
        {
            this.screenDimensionsService = screenDimensionsService;
        }

        public double ScreenHeightDIu
        {
            get
            {
                if (!this.screenHeightDIu.HasValue)
                {
                    this.screenHeightDIu = this.screenDimensionsService.GetScreenHeightDIu();
                }

                return this.screenHeightDIu.Value;
            }
        }

        public double ScreenWidthDIu
        {
            get
            {
                if (!this.screenWidthDIu.HasValue)
                {
                    this.screenWidthDIu = this.screenDimensionsService.GetScreenWidthDIu();
                }

                return this.screenWidthDIu.Value;
            }
        }

        public double ScreenWidthPx
        {
            get
            {
                if (!this.screenWidthPx.HasValue)
                {
                    this.screenWidthPx = this.screenDimensionsService.GetScreenWidthPx();
                }

                return this.screenWidthPx.Value;
            }
        }

        public double ScreenHeightPx
        {
            get
            {
                if (!this.screenHeightPx.HasValue)
                {
                    this.screenHeightPx = this.screenDimensionsService.GetScreenHeightPx();
                }

                return this.screenHeightPx.Value;
            }
        }

        public double DeviceDensity
        {
            get
            {
                if (!this.deviceDensity.HasValue)
                {
                    // Pixels per unit from the heights, e.g. 1920 px over 640 DIu gives 3.0;
                    // reading it triggers the fetch of both heights. A zero DIu height with
                    // positive pixels gives infinity, which the cap below turns into
                    // maxDeviceDensity.
                    this.deviceDensity = this.ScreenHeightPx / this.ScreenHeightDIu;
                }

                // The ratio is cached without the cap and the cap is applied on every read, so
                // lowering maxDeviceDensity later still takes effect.
                return Math.Min(this.deviceDensity.Value, this.maxDeviceDensity);
            }
        }
    }
}
