/*
 * Height of the system status bar, in pixels and in device-independent units.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IStatusBarService
    {
        double GetStatusBarHeightInDIu();

        double GetStatusBarHeightInPixels();
    }
}
