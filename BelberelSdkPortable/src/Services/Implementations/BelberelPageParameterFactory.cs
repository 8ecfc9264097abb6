/*
 * Builds a navigation model for a play asset from its Id alone.
 */
using Dordenor.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Utils;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class BelberelPageParameterFactory : IPageParameterFactory
    {
        public NavigationModel PrepareNavigationModel(IPlayAssetModel playAssetModel)
        {
            return new BelberelNavigationModel(playAssetModel.Id);
        }
    }
}
