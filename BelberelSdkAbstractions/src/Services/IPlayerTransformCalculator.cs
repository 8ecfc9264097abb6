/*
 * Declares geometry for moving the player between states. It takes a reference state and a
 * start/end pair of measurements, and turns touch deviations into a step. It then turns a step
 * into a PlayerTransform, and a container plus its transform into a layout.
 */
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerTransformCalculator
    {
        void SetReferenceStateMeasurements(PlayerMeasurements referenceStateMeasurements);
        void SetPlayerStatesToTransform(PlayerMeasurements startingStateMeasurements, PlayerMeasurements endingStateMeasurements);
        double GetPlayerTransformStep(double horizontalDeviation, double verticalDeviation, PlayerTouchType line);
        PlayerTransform GetPlayerTransform(double transformStep);
        PlayerMeasurements GetContainerLayout(PlayerMeasurements containerMeasurements, PlayerTransform containerTransform);
    }
}
