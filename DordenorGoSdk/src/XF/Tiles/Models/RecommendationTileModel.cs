/*
 * A tile of a recommended asset: the original poster, and whether the extra tile image is shown.
 */
using DordenorGo.Sdk.Portable.Models;

namespace DordenorGo.Sdk.XF.Tiles.Models
{
    public class RecommendationTileModel : IgoListTileModel
    {
        private string originalPosterUrl;
        private bool isExtraTileImageVisible;

        public string OriginalPosterUrl
        {
            get => originalPosterUrl;
            set
            {
                if (!string.Equals(originalPosterUrl, value))
                {
                    originalPosterUrl = value;
                    OnPropertyChanged(nameof(OriginalPosterUrl));
                }
            }
        }

        public bool IsExtraTileImageVisible
        {
            get => isExtraTileImageVisible;
            set
            {
                if (isExtraTileImageVisible != value)
                {
                    isExtraTileImageVisible = value;
                    OnPropertyChanged(nameof(IsExtraTileImageVisible));
                }
            }
        }
    }
}
