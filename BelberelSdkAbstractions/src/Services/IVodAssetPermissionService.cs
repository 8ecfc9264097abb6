/*
 * Declares one synchronous permission check on a VOD asset returning a PermissionResponse.
 */
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IVodAssetPermissionService
    {
        PermissionResponse CheckVodAssetPermissions(IVodAssetPermissionModel asset);
    }
}
