/*
 * Orientation of the screen; the readers call landscape by two names.
 */
namespace Dordenor.Sdk.Abstractions.Tiles
{
    public enum PageOrientation
    {
        Portrait,
        Landscape,
        LandscapeLeft = Landscape
    }
}
