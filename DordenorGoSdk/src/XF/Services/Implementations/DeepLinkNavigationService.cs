/*
 * Opens the place that a deep link names: a page type of the page configuration opens that page with its parameter
 * (pl.dordenor.trwamtv://collection), a title's link opens the asset page for the tile of that title
 * (pl.dordenor.trwamtv://vod?id=104, the title's id) when the app has one. A link naming nothing known leaves the app
 * where it is.
 * It navigates through the page navigation of its own scope, so a link that arrives as the app opens its first page is
 * not dropped as a repeated request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.XF.Services;
using Belberel.Sdk.Abstractions.Models;
using Dordenor.Belberel.Tiles.Messages;

namespace DordenorGo.Sdk.XF.Services.Implementations
{
    public class DeepLinkNavigationService : IDeepLinkNavigationService
    {
        private const string TitleHost = "vod";

        private readonly FormsPagesConfigurationManager pagesConfiguration;
        private readonly INavigationService navigationService;
        private readonly INavigationPages navigationPages;
        private readonly PlayerConfig playerConfig;
        private readonly ITilesApiService tilesApiService;

        public DeepLinkNavigationService(
            FormsPagesConfigurationManager pagesConfiguration,
            INavigationService navigationService,
            INavigationPages navigationPages,
            PlayerConfig playerConfig,
            ITilesApiService tilesApiService)
        {
            this.pagesConfiguration = pagesConfiguration;
            this.navigationService = navigationService;
            this.navigationPages = navigationPages;
            this.playerConfig = playerConfig;
            this.tilesApiService = tilesApiService;
        }

        public async Task NavigateToAsync(DeepLinkData deepLinkData)
        {
            var pageType = pagesConfiguration.PageTypesMap?.Keys
                .FirstOrDefault(k => string.Equals(k, deepLinkData.Host, StringComparison.OrdinalIgnoreCase));
            if (pageType != null)
            {
                var (type, parameter) = pagesConfiguration.PageTypesMap[pageType];
                navigationService.Pages[pageType] = type;
                await navigationPages.NavigateToAsync(pageType, parameter);
            }
            else if (string.Equals(deepLinkData.Host, TitleHost, StringComparison.OrdinalIgnoreCase)
                && deepLinkData.Values.TryGetValue("id", out var id) && int.TryParse(id, out var titleId)
                && navigationService.Pages.ContainsKey(playerConfig.AssetPageKey))
            {
                var found = await tilesApiService.GetTilesByOriginEntityId(new GetTilesByOriginEntityIdArgs { OriginEntityIds = new List<int> { titleId }, TileType = TitleHost });
                var tile = found?.ApiResponse?.Tiles?.FirstOrDefault();
                if (tile != null)
                {
                    await navigationPages.NavigateToAsync(playerConfig.AssetPageKey, new NavigationModel(tile.Id));
                }
            }
        }
    }
}
