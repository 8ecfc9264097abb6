/*
 * How the image server crops a picture to the asked size.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public enum ServerCropMethodType
    {
        FillWidth
    }
}
