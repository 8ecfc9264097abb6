using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    /// <summary>
    /// Service for handling EPG asset (program/channels) permission handling.
    /// </summary>
    public interface IEpgAssetPermissionService
    {
        PermissionResponse CheckEpgAssetPermissions(IEpgAssetPermissionModel asset, ChannelStatusResponse channelStatus);
    }
}
