/*
 * A touch on the player: where it began, how far it went and in which direction and line.
 */
using System;

namespace Belberel.Sdk.Abstractions.Data
{
    public class TouchEventArgs : EventArgs
    {
        public PointD DownPoint { get; set; }

        public double HorizontalDeviation { get; set; }

        public double VerticalDeviation { get; set; }

        public PlayerTouchType Direction { get; set; }

        public PlayerTouchType Line { get; set; }
    }
}
