/*
 * Declares one calculation that derives transform properties from three measurements: the
 * reference, starting and ending states.
 */
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerTransformPropertiesProvider
    {
        PlayerTransformProperties GetPlayerTransformProperties(PlayerMeasurements referenceStateMeasurements, PlayerMeasurements startingStateMeasurements, PlayerMeasurements endingStateMeasurements);
    }
}
