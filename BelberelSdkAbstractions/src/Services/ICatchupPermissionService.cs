/*
 * Decides catchup permission for an EPG asset permission model.
 */
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface ICatchupPermissionService
    {
        bool CheckCatchupPermission(IEpgAssetPermissionModel asset);
    }
}
