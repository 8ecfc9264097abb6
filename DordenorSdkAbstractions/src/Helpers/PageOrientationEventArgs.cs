/*
 * The orientation the screen has just turned to.
 */
using System;
using Dordenor.Sdk.Abstractions.Tiles;

namespace Dordenor.Sdk.Abstractions.Helpers
{
    public class PageOrientationEventArgs : EventArgs
    {
        public PageOrientationEventArgs(PageOrientation orientation)
        {
            this.Orientation = orientation;
        }

        public PageOrientation Orientation { get; }
    }
}
