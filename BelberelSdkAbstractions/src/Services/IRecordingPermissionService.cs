/*
 * Declares synchronous permission checks on an EPG asset for network, series network and local
 * recording, each returning a bool.
 */
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IRecordingPermissionService
    {
        bool CheckNetworkPvrPermission(IEpgAssetPermissionModel asset);
        bool CheckSeriesNetworkPvrPermission(IEpgAssetPermissionModel asset);
        bool CheckLocalPvrPermission(IEpgAssetPermissionModel asset);
    }
}
