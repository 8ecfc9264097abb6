using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    /// <summary>
    /// Реализация сервиса, проверяющего состояние прав на запись контента
    /// </summary>
    public class RecordingAssetPermissionService : IEpgAssetPermissionService
    {
        private readonly IRegionManager regionManager;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="regionManager">Менеджер управления регионами</param>
        public RecordingAssetPermissionService(IRegionManager regionManager)
        {
            this.regionManager = regionManager;
        }

        /// <summary>
        /// Проверяет права пользователя на запись выбранной программы
        /// </summary>
        /// <param name="asset">Программа, права на запись которой нужно проверить</param>
        /// <param name="channelStatus">Статус доступности программы</param>
        /// <returns>Права пользователя на запись выбранной программы</returns>
        public PermissionResponse CheckEpgAssetPermissions(IEpgAssetPermissionModel asset, ChannelStatusResponse channelStatus)
        {
            var result = new PermissionResponse();
            var regionAllowed = true;

            if (asset.IsRegionRestrictionEnabled)
            {
                regionAllowed = this.regionManager.IsRegionAllowed(asset.RegionRestrictions);
            }

            result.IsAllowedInRegion = regionAllowed;

            if (asset.IsFreeAccess)
            {
                result.HasPlayableStream = true;
                result.IsAllowedInPackage = channelStatus.IsAllowedInPackage ||
                    !asset.IsChannelPublished;

                result.CanPlay = result.IsAllowedInRegion && !asset.IsBlackouted;
            }
            else
            {
                result.HasPlayableStream = true;
                result.IsAllowedInPackage = channelStatus.IsAllowedInPackage ||
                    !asset.IsChannelPublished;

                result.CanPlay = result.IsAllowedInPackage &&
                                 result.IsAllowedInRegion && !asset.IsBlackouted;
            }

            return result;
        }
    }
}
