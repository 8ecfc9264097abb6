/*
 * Builds the metadata line shown under an asset's title.
 */
using Belberel.Sdk.Abstractions.DataModels;

namespace DordenorGo.Sdk.Abstractions.Services
{
    public interface IMetadataService
    {
        string GetMetadata(VodDataModel vod);
    }
}
