/*
 * Builds a NavigationModel from the model of an asset to play.
 */
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPageParameterFactory
    {
        NavigationModel PrepareNavigationModel(IPlayAssetModel playAssetModel);
    }
}
