using Dordenor.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Data;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPermissionService
    {
        /// <summary>
        /// Allows checking permission to watch one or more assets.
        /// </summary>
        Task<Dictionary<string, PermissionResponse>> CheckUserPermissionAsync(List<IBaseTileModel> assets);

        /// <summary>
        /// Allows checking permission to watch one asset.
        /// </summary>
        Task<PermissionResponse> CheckUserPermissionAsync(IBaseTileModel asset);

        /// <summary>
        /// Checks if program is bought for epg date range permitted
        /// </summary>
        /// <param name="programCodename">Program's codename</param>
        bool CheckPpvPermisson(string programCodename);
    }
}
