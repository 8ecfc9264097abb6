/*
 * Reads the screen size from the platform.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IScreenDimensionsService
    {
        double GetScreenHeightDIu();

        double GetScreenWidthDIu();

        double GetScreenHeightPx();

        double GetScreenWidthPx();
    }
}
