/*
 * Turns an angle in degrees into two points, X0,Y0 and X1,Y1, built from the angle's cosine scaled
 * by width and its sine scaled by height; the angle's quadrant decides which point takes each
 * component and with what sign.
 */
using System;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class RotationService : IRotationService
    {
        public Coordinates RotateByAngle(double width, double height, double angle)
        {
            var result = new Coordinates();

            var radAngle = DegreeToRadian(angle);
            // Folds any angle, negative ones included, into [0, 360), e.g. -90 becomes 270; the
            // trig calls use the raw angle, which gives the same values. An exact multiple of 360
            // lands on 0 and takes the last branch.
            var normAngle = ((angle % 360) + 360) % 360;

            // Each branch negates just the components that are negative in its quadrant, so every
            // coordinate comes out non-negative up to rounding. Example: 30 degrees, width 100,
            // height 50 gives X1 ≈ 86.6 and Y1 = 25.
            if (normAngle > 0 && normAngle <= 90)
            {
                result.X0 = 0;
                result.Y0 = 0;
                result.X1 = Math.Cos(radAngle) * width;
                result.Y1 = Math.Sin(radAngle) * height;
            }
            else if (normAngle > 90 && normAngle <= 180)
            {
                result.X0 = -Math.Cos(radAngle) * width;
                result.Y0 = 0;
                result.X1 = 0;
                result.Y1 = Math.Sin(radAngle) * height;
            }
            else if (normAngle > 180 && normAngle <= 270)
            {
                result.X0 = -Math.Cos(radAngle) * width;
                result.Y0 = -Math.Sin(radAngle) * height;
                result.X1 = 0;
                result.Y1 = 0;
            }
            else
            {
                result.X0 = 0;
                result.Y0 = -Math.Sin(radAngle) * height;
                result.X1 = Math.Cos(radAngle) * width;
                result.Y1 = 0;
            }

            return result;
        }

        private double DegreeToRadian(double angle)
        {
            return Math.PI * angle / 180.0;
        }
    }
}
