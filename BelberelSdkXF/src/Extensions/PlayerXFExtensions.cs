/*
 * Converts player measurements into Xamarin.Forms rectangles, either exactly or rounded up to
 * whole units.
 */
namespace Belberel.Sdk.XF.Extensions
{
    using System;
    using Abstractions.Data;
    using Xamarin.Forms;

    public static class PlayerXFExtensions
    {
        public static Rectangle ToRectangle(this PlayerMeasurements measurements)
        {
            // Copies the values unchanged, fractions included.
            return new Rectangle(measurements.Left, measurements.Top, measurements.Width, measurements.Height);
        }

        /// <summary>
        /// Each component is rounded up independently. For example, Left 10.2 and Width 99.5 become
        /// 11 and 100, so the right edge moves from 109.7 to 111.
        /// </summary>
        public static Rectangle ToRectangleCeiling(this PlayerMeasurements measurements)
        {
            // rectangles (views) must have an integral position and size, otherwise Xamarin scales
            // the view and uses bilinear interpolation to create the result.
            return new Rectangle(
                Math.Ceiling(measurements.Left),
                Math.Ceiling(measurements.Top),
                Math.Ceiling(measurements.Width),
                Math.Ceiling(measurements.Height));
        }
    }
}
