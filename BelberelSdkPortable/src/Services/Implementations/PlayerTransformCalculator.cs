/*
 * Calculates the intermediate transforms of the player view while a touch drag moves it between
 * two layout states. Reference measurements must be set first, then SetPlayerStatesToTransform
 * fetches transform properties from the provider for a starting and an ending state.
 * GetPlayerTransformStep turns a drag deviation into a fraction of the way between the states.
 * GetPlayerTransform interpolates rotation, scale and translation linearly by that fraction, and
 * GetContainerLayout scales the reference size.
 */
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PlayerTransformCalculator : IPlayerTransformCalculator
    {
        private PlayerMeasurements referenceStateMeasurements;

        private PlayerMeasurements startingStateMeasurements;
        private PlayerMeasurements endingStateMeasurements;

        private PlayerTransformProperties playerTransformProperties;

        private readonly IPlayerTransformPropertiesProvider playerTransformPropertiesProvider;

        public PlayerTransformCalculator(IPlayerTransformPropertiesProvider playerTransformPropertiesProvider)
        {
            this.playerTransformPropertiesProvider = playerTransformPropertiesProvider;
        }

        public void SetReferenceStateMeasurements(PlayerMeasurements referenceStateMeasurements)
        {
            this.referenceStateMeasurements = referenceStateMeasurements;
        }

        public void SetPlayerStatesToTransform(PlayerMeasurements startingStateMeasurements, PlayerMeasurements endingStateMeasurements)
        {
            this.startingStateMeasurements = startingStateMeasurements;
            this.endingStateMeasurements = endingStateMeasurements;

            // Uses the reference measurements current at this call; setting new reference
            // measurements later does not recompute these properties.
            playerTransformProperties = playerTransformPropertiesProvider.GetPlayerTransformProperties(referenceStateMeasurements, this.startingStateMeasurements, this.endingStateMeasurements);
        }

        public double GetPlayerTransformStep(double horizontalDeviation, double verticalDeviation, PlayerTouchType line)
        {
            double transform = 0;

            if (line == PlayerTouchType.Top)
            {
                // The step is the fraction of the vertical distance between the two states,
                // clamped to 0..1. With tops at 100 and 500, a deviation of 200 gives 0.5 and a
                // deviation of 600 gives 1.
                transform = verticalDeviation / (endingStateMeasurements.Top - startingStateMeasurements.Top);
                if (transform > 1)
                {
                    transform = 1;
                }
                if (transform < 0)
                {
                    transform = 0;
                }
            }
            else if (line == PlayerTouchType.Left)
            {
                // The horizontal step is not clamped, so it can fall below 0 or above 1.
                transform = horizontalDeviation / (endingStateMeasurements.Left - startingStateMeasurements.Left);
            }

            // Touch types other than Top and Left give 0, which is the starting state.
            return transform;
        }

        public PlayerTransform GetPlayerTransform(double transformStep)
        {
            // A step of 0 yields the starting values and a step of 1 yields start plus difference
            // for each property.
            var scale = CalculateScale(transformStep);
            var translation = CalculateTranslation(transformStep);
            var rotation = CalculateRotation(transformStep);

            return new PlayerTransform
            {
                Rotation = rotation,
                ScaleX = scale.X,
                ScaleY = scale.Y,
                TranslationX = translation.X,
                TranslationY = translation.Y
            };
        }

        /// <summary>
        /// Only Width and Height are set, taken from the reference size multiplied by the
        /// container's scale factors.
        /// </summary>
        public PlayerMeasurements GetContainerLayout(PlayerMeasurements containerMeasurements, PlayerTransform containerTransform)
        {
            return new PlayerMeasurements
            {
                Width = referenceStateMeasurements.Width * containerTransform.ScaleX,
                Height = referenceStateMeasurements.Height * containerTransform.ScaleY
            };
        }

        private double CalculateRotation(double transformStep)
        {
            // For example, a starting rotation of 0 with a difference of 90 gives 45 at step 0.5.
            return playerTransformProperties.StartingRotation + transformStep * playerTransformProperties.RotationDifference;
        }

        private PointD CalculateTranslation(double transformStep)
        {
            return new PointD(playerTransformProperties.StartingX + transformStep * playerTransformProperties.XDifference,
                        playerTransformProperties.StartingY + transformStep * playerTransformProperties.YDifference);
        }

        private PointD CalculateScale(double transformStep)
        {
            return new PointD(playerTransformProperties.StartingXScale + transformStep * playerTransformProperties.XScaleDifference,
                        playerTransformProperties.StartingYScale + transformStep * playerTransformProperties.YScaleDifference);
        }
    }
}
