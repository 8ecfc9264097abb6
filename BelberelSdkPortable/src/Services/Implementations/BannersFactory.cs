/*
 * Turns banner results from the banners API into banner tile models sized for a layout. Both
 * CreateBannersAsync overloads first collect the tile ids of all given banners and fetch their
 * tile data in one call through the tiles connector, then build each slot's banners with
 * CreateBannersForSlot. That method picks a data service for each banner from the prefix of its
 * TileId and stamps the slot template on it. It then looks up a layout size service by template to
 * set tile and image sizes and to append server crop parameters to the image URL. The data service
 * and layout service maps are built once, in the constructor, from Autofac indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac.Features.Indexed;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.Portable.Utils;
using Dordenor.Video.Banners.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Extensions;
using Belberel.Sdk.Portable.Infrastructure;
using JetBrains.Annotations;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    [UsedImplicitly]
    public class BannersFactory : IBannersFactory
    {
        private readonly IBannerLayoutTemplateMapper bannerLayoutTemplateMapper;
        private readonly IScreenDimensionsManager screenDimensionsManager;
        private readonly ITilesApiConnector tilesApiConnector;
        /// <summary>
        /// Keyed by the banner kind that FindDataService decodes from a TileId prefix. A kind with
        /// no entry here, including None, means that banner is dropped.
        /// </summary>
        private readonly Dictionary<BannerDataServiceType, IBannerDataService> bannersDataServices;
        private readonly Dictionary<string, IBannerLayoutSizeService> bannerLayoutServices;

        public BannersFactory(ITilesApiConnector tilesApiConnector,
            IBannerLayoutTemplateMapper bannerLayoutTemplateMapper,
            IIndex<BannerDataServiceType, IBannerDataService> bannersDataServicesIndex,
            IIndex<string, IBannerLayoutSizeService> bannerLayoutServicesIndex,
            IScreenDimensionsManager screenDimensionsManager)
        {
            this.tilesApiConnector = tilesApiConnector;
            this.bannerLayoutTemplateMapper = bannerLayoutTemplateMapper;
            this.screenDimensionsManager = screenDimensionsManager;
            this.bannersDataServices = bannersDataServicesIndex.ToDictionary();

            // Keyed by template name. CreateBannersForSlot falls back to the first entry of this
            // map when a template has no entry.
            this.bannerLayoutServices = bannerLayoutServicesIndex.ToDictionary(
                typeof(BelberelConstants.Banners.Layout));
        }

        public async Task<IEnumerable<IBannerTileModel>> CreateBannersAsync(
            List<DordenorGoBannerResult> bannerResults, SlotResult slotResult)
        {
            var tiles = await GetTilesAsync(bannerResults);
            return CreateBannersForSlot(slotResult, bannerResults, tiles);
        }

        /// <summary>
        /// Builds banners per section, keyed by slot codename. Entries without a SlotResult are
        /// skipped, and if a codename repeats, the last entry's banners win. Tiles for all sections
        /// are fetched in a single request before any section is built.
        /// </summary>
        public async Task<IDictionary<string, IEnumerable<IBannerTileModel>>> CreateBannersAsync(
            List<BannersData> bannersData)
        {
            var bannersForSections =
                new Dictionary<string, IEnumerable<IBannerTileModel>>();
            // Null banner lists are filtered out here. GetTilesAsync also skips null groups on its
            // own.
            var tiles = await GetTilesAsync(
                bannersData.Where((b) => b.Banners != null).Select((b) => b.Banners).ToArray());

            foreach (var data in bannersData)
            {
                if (data.SlotResult != null)
                {
                    bannersForSections[data.SlotResult.Codename] =
                        CreateBannersForSlot(data.SlotResult, data.Banners, tiles);
                }
            }

            return bannersForSections;
        }

        /// <summary>
        /// Gathers tile ids across all groups, skipping null groups and blank ids. The type sent
        /// with each id is the text before its first dot, so "vod.123" is paired with "vod". When
        /// an id occurs more than once, only its first occurrence is kept, so each tile is
        /// requested once.
        /// </summary>
        private async Task<IEnumerable<Dordenor.Sdk.Abstractions.DataModels.BaseTileDataModel>> GetTilesAsync(
            params List<DordenorGoBannerResult>[] bannersResultsGroups)
        {
            var tiles = new List<TileIdTypePair>();
            foreach (var bannersResult in bannersResultsGroups)
            {
                if (bannersResult != null)
                {
                    tiles.AddRange(bannersResult
                                   .Where((b) => !string.IsNullOrWhiteSpace(b.TileId))
                                   .Select((b) =>
                                               new TileIdTypePair(b.TileId,
                                                                  b.TileId.Split('.')?.FirstOrDefault(),
                                                                  null)));
                }
            }

            tiles = tiles
                    .GroupBy((t) => t.Id)
                    .Select((t) => t.FirstOrDefault())
                    .ToList();

            return await tilesApiConnector.GetTilesAsync(tiles);
        }

        private List<IBannerTileModel> CreateBannersForSlot(SlotResult slotResult,
                                                            List<DordenorGoBannerResult>
                                                                bannerResults,
                                                            IEnumerable<Dordenor.Sdk.Abstractions.DataModels.BaseTileDataModel
                                                            > tiles)
        {
            // Null or empty input yields an empty list before the slot or the tiles are touched.
            if (bannerResults == null || !bannerResults.Any())
                {
                return Enumerable.Empty<IBannerTileModel>().ToList();
            }

            // A null slot is replaced with a new one, and a blank template defaults to
            // BannerPanorama. The caller's SlotResult is changed in place, so the default template
            // is written back to it.
            slotResult = slotResult ?? new SlotResult();
            if (string.IsNullOrWhiteSpace(slotResult.Template))
            {
                slotResult.Template = BelberelConstants.Banners.Layout.BannerPanorama;
            }

            var layoutKind = bannerLayoutTemplateMapper.GetLayoutKind(slotResult.Template);

            var banners = new List<IBannerTileModel>();
            foreach (var bannerResult in bannerResults)
            {
                var dataService = this.FindDataService(bannerResult);
                if (dataService != null)
                {
                    // The tile is matched by exact id. When none matches, the data service
                    // receives null.
                    var banner = dataService.CreateBanner(bannerResult,
                                                          tiles.FirstOrDefault((t
                                                                                    => t.Id ==
                                                                                       bannerResult
                                                                                       .TileId)),
                                                          layoutKind);

                    banner.Template = slotResult.Template;
                    banners.Add(banner);
                }
            }

            IBannerLayoutSizeService bannerLayoutSizeService = null;
            // An unknown template is logged to the console, and the first layout service in the
            // map is used instead. If the map is empty, the service stays null, and the banners
            // keep whatever sizes and image URLs the data service gave them.
            if (!this.bannerLayoutServices.TryGetValue(slotResult.Template,
                                                      out bannerLayoutSizeService))
            {
                System.Console.WriteLine(
                    $"BannersFactory:CreateBannersAsync - banner template {slotResult.Template} not found!");

                bannerLayoutSizeService = this.bannerLayoutServices
                                              .FirstOrDefault().Value;
            }
            if (bannerLayoutSizeService != null)
            {
                    // Both sizes depend on the banner count, so they are computed once after all
                    // banners are created, and every banner in the slot gets the same sizes.
                    var bannerSize =
                        bannerLayoutSizeService.GetBannerSize(slotResult, banners.Count);
                    var bannerImageSize =
                        bannerLayoutSizeService.GetBannerImageSize(slotResult, banners.Count);


                    foreach (var banner in banners)
                    {
                        banner.TileWidth = bannerSize.Width;
                        banner.TileHeight = bannerSize.Height;
                        banner.ImageWidth = bannerImageSize.Width;
                        banner.ImageHeight = bannerImageSize.Height;
                        var serverCropMethodType =
                            Dordenor.Sdk.Abstractions.Data.ServerCropMethodType.FillWidth;
                        // The image size is multiplied by DeviceDensity and truncated to int. For
                        // example, width 320 at density 2.5 requests 800. The crop parameters are
                        // appended to the existing URL as they are.
                        var parame = SizeUtil.GetParamsForServerCrop(serverCropMethodType,
                                                                     (int) (banner.ImageWidth *
                                                                            this
                                                                                .screenDimensionsManager
                                                                                .DeviceDensity),
                                                                     (int) (banner.ImageHeight *
                                                                            this
                                                                                .screenDimensionsManager
                                                                                .DeviceDensity));
                        banner.ImageUrl = banner.ImageUrl + parame;
                    }
            }
            return banners;
        }

        /// <summary>
        /// Decodes only TileIds with exactly two dot-separated parts. The prefix is lower-cased, so
        /// "VOD.123" maps like "vod.123", while "vod.1.2" and "vod" fall to None. Unknown prefixes
        /// also map to None, and the lookup returns null when no service is registered for the
        /// resulting type.
        /// </summary>
        private IBannerDataService FindDataService(DordenorGoBannerResult bannerResult)
        {
            var tileType = BannerDataServiceType.None;
            var bannerType = string.Empty;
            var tileData = bannerResult.TileId?.Split('.');

            if (tileData != null && tileData.Count() == 2)
            {
                bannerType = tileData[0].ToLower();
            }

            switch (bannerType)
            {
                case "prg":
                    tileType = BannerDataServiceType.ChannelBanner;
                    break;
                case "vod":
                    tileType = BannerDataServiceType.MovieBanner;
                    break;
                case "col":
                    tileType = BannerDataServiceType.CollectionBanner;
                    break;
                case "ser":
                    tileType = BannerDataServiceType.SerieBanner;
                    break;
                default:
                    tileType = BannerDataServiceType.None;
                    break;
            }

            this.bannersDataServices.TryGetValue(tileType, out var dataService);
            return dataService;
        }
    }
}
