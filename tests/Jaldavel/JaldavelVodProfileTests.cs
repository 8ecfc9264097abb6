/*
 * VOD tile mapping in 009: a VOD with a poster and a publish date becomes a recommendation tile.
 */
using System;
using System.Collections.Generic;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.DataModels;
using Dordenor.Sdk.Abstractions.Mapper;
using Dordenor.Sdk.Portable.Mapper;
using DordenorGo.Sdk.Portable.DataModels;
using DordenorGo.Sdk.Portable.Services.Implementations;
using DordenorGo.Sdk.XF.Profiles;
using DordenorGo.Sdk.XF.Tiles.Models;
using Jaldavel.Mobile.Profiles;
using Xunit;

namespace Jaldavel.Tests.Jaldavel
{
    public class JaldavelVodProfileTests
    {
        private static RecommendationTileModel MapToRecommendationTile(IgoVodDataModel vod)
        {
            var configuration = new MapperConfiguration();
            var mapper = new MapperService(configuration);
            var metadata = new MetadataService();
            IProfile[] profiles =
            {
                new VodProfile(mapper, configuration, null, null, null, null, null, metadata),
                new JaldavelVodProfile(mapper, configuration, null, null, null, null, null, metadata)
            };
            foreach (var profile in profiles)
            {
                profile.Configure();
            }

            var tile = new RecommendationTileModel();
            mapper.Map(vod, tile, true);
            return tile;
        }

        [Fact]
        public void VodWithPosterAndPublishDateBecomesRecommendationTile()
        {
            var vod = new IgoVodDataModel
            {
                Title = "Film",
                Year = 2020,
                Categories = new List<CategoryDataModel> { new CategoryDataModel { Name = "Dramat" } },
                PublishDate = new DateTimeOffset(2024, 3, 5, 18, 30, 0, TimeSpan.FromHours(1)),
                Images = new List<ImageDataModel>
                {
                    new ImageDataModel { Role = "cover", Url = "http://img/cover.jpg", IsMain = true },
                    new ImageDataModel { Role = "poster", Url = "http://img/poster-2.jpg" },
                    new ImageDataModel { Role = "poster", Url = "http://img/poster-main.jpg", IsMain = true }
                }
            };

            var tile = MapToRecommendationTile(vod);

            Assert.Equal(AssetType.Vod, tile.AssetType);
            Assert.Equal("Film", tile.Title);
            Assert.Equal("Dramat, 2020", tile.TitleDescription);
            Assert.Equal("http://img/poster-main.jpg", tile.OriginalPosterUrl);
            Assert.Equal("http://img/poster-main.jpg", tile.PosterImageUrl);
            Assert.Equal("05 marca 2024 / 18:30", tile.GenreWithSeasonEpisode);
            Assert.True(tile.IsExtraTileImageVisible);
        }

        [Fact]
        public void VodWithoutPosterHasNoPosterAndNoExtraImage()
        {
            var vod = new IgoVodDataModel
            {
                PublishDate = new DateTimeOffset(2024, 12, 1, 7, 5, 0, TimeSpan.Zero),
                Images = new List<ImageDataModel> { new ImageDataModel { Role = "cover", Url = "http://img/cover.jpg" } }
            };

            var tile = MapToRecommendationTile(vod);

            Assert.Null(tile.OriginalPosterUrl);
            Assert.False(tile.IsExtraTileImageVisible);
            Assert.Equal("01 grudnia 2024 / 07:05", tile.GenreWithSeasonEpisode);
        }
    }
}
