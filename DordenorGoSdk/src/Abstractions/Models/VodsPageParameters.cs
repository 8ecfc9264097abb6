/*
 * Parameter of a page that lists VOD assets: the page type it was opened as and the tile layout of its assets.
 */
namespace DordenorGo.Sdk.Abstractions.Models
{
    public class VodsPageParameters
    {
        public VodsPageParameters(string pageType)
        {
            PageType = pageType;
        }

        public string PageType { get; }

        public string LayoutKind { get; set; }
    }
}
