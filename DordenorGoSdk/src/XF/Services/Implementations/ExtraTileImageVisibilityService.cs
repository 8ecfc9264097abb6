/*
 * Decides whether a tile shows its extra image: only tiles that have a poster do.
 */
using DordenorGo.Sdk.Portable.Models;
using DordenorGo.Sdk.XF.Tiles.Models;

namespace DordenorGo.Sdk.XF.Services.Implementations
{
    public class ExtraTileImageVisibilityService
    {
        public virtual bool IsImageVisible(IgoListTileModel tile)
        {
            return !string.IsNullOrWhiteSpace((tile as RecommendationTileModel)?.OriginalPosterUrl ?? tile.PosterImageUrl);
        }
    }
}
