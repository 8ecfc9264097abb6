/*
 * Builds the navigation model for an asset to be played, and carries only the asset's Id into it.
 */
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PageParameterFactory : IPageParameterFactory
    {
        public NavigationModel PrepareNavigationModel(IPlayAssetModel playAssetModel)
        {
            return new NavigationModel(playAssetModel.Id);
        }
    }
}
