/*
 * Makes the banner tile of one banner of a slot: the banner's own title, text, image and link, and what its tile
 * adds (the tile as the banner's content, its title and image where the banner has none, its genre and age rating,
 * a programme's channel and times). Registered for every BannerDataServiceType.
 */
using System.Linq;
using Belberel.Sdk.Abstractions.DataModels;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Models;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class BannerDataService : IBannerDataService
    {
        public IBannerTileModel CreateBanner(DordenorGoBannerResult bannerResult, BaseTileDataModel baseTileDataModel, string layoutKind)
        {
            var program = baseTileDataModel as ProgramDataModel;
            var vod = baseTileDataModel as VodDataModel;
            var title = program?.Title ?? vod?.Title;
            var images = program?.Images ?? vod?.Images;
            var categories = program?.Categories ?? vod?.Categories;

            var banner = new BannerTileModel
            {
                Id = baseTileDataModel?.Id ?? bannerResult.TileId,
                Type = baseTileDataModel?.Type,
                Codename = baseTileDataModel?.Codename,
                OriginEntityId = baseTileDataModel?.OriginEntityId ?? 0,
                MobileLayoutKind = layoutKind,
                Title = bannerResult.Title ?? title,
                Text = bannerResult.Text,
                ImageUrl = bannerResult.ImageUrl ?? images?.FirstOrDefault()?.Url,
                LinkUrl = bannerResult.LinkUrl,
                Genre = categories?.FirstOrDefault()?.Name,
                AgeRating = vod?.AgeRating,
                ChannelName = program?.ChannelName,
                Start = program?.Start,
                Stop = program?.Stop,
            };

            if (baseTileDataModel != null)
            {
                banner.Content = new BannerContentModel
                {
                    Id = baseTileDataModel.Id,
                    Type = baseTileDataModel.Type,
                    Codename = baseTileDataModel.Codename,
                    OriginEntityId = baseTileDataModel.OriginEntityId,
                    Title = title,
                };
            }

            return banner;
        }
    }
}
