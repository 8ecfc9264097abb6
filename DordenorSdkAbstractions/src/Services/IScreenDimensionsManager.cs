/*
 * The screen size in device-independent units and pixels, and the density.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IScreenDimensionsManager
    {
        double ScreenHeightDIu { get; }

        double ScreenWidthDIu { get; }

        double ScreenWidthPx { get; }

        double ScreenHeightPx { get; }

        double DeviceDensity { get; }
    }
}
