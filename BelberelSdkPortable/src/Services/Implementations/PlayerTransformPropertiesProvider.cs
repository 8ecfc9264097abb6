/*
 * Turns three player layouts into the values an animation needs to move, rotate and scale the
 * player from one state to another. Starting values are measured against the reference layout, and
 * the differences between the ending and starting layouts are added on top of them. Rotations come
 * out in radians.
 */
using System;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PlayerTransformPropertiesProvider : Belberel.Sdk.Abstractions.Services.IPlayerTransformPropertiesProvider
    {
        public Belberel.Sdk.Abstractions.Data.PlayerTransformProperties GetPlayerTransformProperties(Belberel.Sdk.Abstractions.Data.PlayerMeasurements referenceStateMeasurements, Belberel.Sdk.Abstractions.Data.PlayerMeasurements startingStateMeasurements, Belberel.Sdk.Abstractions.Data.PlayerMeasurements endingStateMeasurements)
        {
            var startingMidX = startingStateMeasurements.Left + startingStateMeasurements.Width / 2d;
            var startingMidY = startingStateMeasurements.Top + startingStateMeasurements.Height / 2d;
            var endingMidX = endingStateMeasurements.Left + endingStateMeasurements.Width / 2d;
            var endingMidY = endingStateMeasurements.Top + endingStateMeasurements.Height / 2d;
            // StartingX is the offset of the starting centre from the reference centre: reference
            // Left 0 Width 100 and starting Left 20 Width 100 give centres 50 and 70, so StartingX
            // is 20.
            var startingX = startingStateMeasurements.Left + startingStateMeasurements.Width / 2d - (referenceStateMeasurements.Left + referenceStateMeasurements.Width / 2d);
            var startingY = startingStateMeasurements.Top + startingStateMeasurements.Height / 2d - (referenceStateMeasurements.Top + referenceStateMeasurements.Height / 2d);
            // XDifference moves centre to centre: starting Left 0 Width 100 (centre 50) and ending
            // Left 100 Width 200 (centre 200) give 150.
            var xDifference = endingMidX - startingMidX;
            var yDifference = endingMidY - startingMidY;
            var radStartingRotation = DegreeToRadians(startingStateMeasurements.Rotation - referenceStateMeasurements.Rotation);
            // The reference angle is subtracted from both angles and so cancels out, leaving
            // ending minus starting rotation: going from 0° to 90° gives π/2.
            var radRotationDifference = DegreeToRadians(endingStateMeasurements.Rotation - referenceStateMeasurements.Rotation) - radStartingRotation;
            var xEndingScale = endingStateMeasurements.Width / startingStateMeasurements.Width;
            var yEndingScale = endingStateMeasurements.Height / startingStateMeasurements.Height;
            var startingXScale = startingStateMeasurements.Width / (double)referenceStateMeasurements.Width;
            var startingYScale = startingStateMeasurements.Height / (double)referenceStateMeasurements.Height;
            // xScale is ending width over reference width, so the scale difference is relative to
            // the reference size. With reference width 100, starting width 50 and ending width
            // 200, StartingXScale is 0.5, xScale is 2 and XScaleDifference is 1.5. The Y values
            // follow the same steps, reusing yEndingScale in place.
            var xScale = xEndingScale * startingXScale;
            yEndingScale *= startingYScale;
            var xScaleDifference = xScale - startingXScale;
            var yScaleDifference = yEndingScale - startingYScale;
            return new Belberel.Sdk.Abstractions.Data.PlayerTransformProperties
            {
                RotationDifference = radRotationDifference,
                StartingRotation = radStartingRotation,
                StartingX = startingX,
                StartingXScale = startingXScale,
                StartingY = startingY,
                StartingYScale = startingYScale,
                XDifference = xDifference,
                YDifference = yDifference,
                XScaleDifference = xScaleDifference,
                YScaleDifference = yScaleDifference
            };
        }
        
        private double DegreeToRadians(double degree)
        {
            return degree * Math.PI / 180;
        }
    }
}
