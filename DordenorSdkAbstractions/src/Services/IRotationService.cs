/*
 * Computes the end points of a line rotated inside a box.
 */
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IRotationService
    {
        Coordinates RotateByAngle(double width, double height, double angle);
    }
}
