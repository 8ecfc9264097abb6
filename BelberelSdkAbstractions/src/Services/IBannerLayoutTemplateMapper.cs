/*
 * Maps a template name to a layout kind string.
 */
namespace Belberel.Sdk.Abstractions.Services
{
    public interface IBannerLayoutTemplateMapper
    {
        string GetLayoutKind(string templateName);
    }
}
