/*
 * Defines how a VOD data model becomes a recommendation tile. It first applies the shared
 * list-tile mapping, then sets the poster, a Polish-formatted publish date and whether the extra
 * tile image is visible.
 */
using Dordenor.Sdk.Abstractions.Mapper;
using Dordenor.Sdk.Abstractions.Services;
using DordenorGo.Sdk.Abstractions.Services;
using DordenorGo.Sdk.Portable.Data;
using DordenorGo.Sdk.Portable.DataModels;
using DordenorGo.Sdk.Portable.Models;
using DordenorGo.Sdk.Portable.Utils;
using DordenorGo.Sdk.XF.Profiles;
using DordenorGo.Sdk.XF.Tiles.Models;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.DataModels;
using Belberel.Sdk.Abstractions.Services;

namespace Jaldavel.Mobile.Profiles
{
    public class JaldavelVodProfile : VodProfile, IProfile
    {
        public JaldavelVodProfile(IMapper mapperService, IMapperConfiguration mapperConfiguration,
            IScreenDimensionsManager screenDimensionsManager, IConfigurationContainer<IgoSdkConfiguration> configurationContainer,
            IDevicePlatform devicePlatform, IStringsService stringsService, IDayFormatService dayFormatService,
            IMetadataService metadataService) : base(mapperService,
            mapperConfiguration,
            screenDimensionsManager,
            configurationContainer,
            devicePlatform,
            stringsService,
            dayFormatService,
            metadataService)
        {
        }

        /// <summary>
        /// Declared with new, so it hides the base method rather than overriding it; a call made
        /// through a VodProfile reference runs the base version instead.
        /// </summary>
        public new void Configure()
        {
            CreateMap<IgoVodDataModel, RecommendationTileModel>((src, dest) =>
            {
                dest.AssetType = AssetType.Vod;
                
                // Reuses any custom list-tile mapping registered for this source type; when none
                // is registered, the null-conditional call does nothing.
                mapperConfiguration.GetCustomMapAction<IgoVodDataModel, IgoListTileModel>()?.Invoke(src, dest);
                
                // Null when no poster image is returned.
                dest.OriginalPosterUrl = GetMainImage(src.Images, "poster")?.Url;
                
                // Stores the publish date as text: a two-digit day, the Polish month name, the
                // year, a slash and the time on a 24-hour clock.
                dest.GenreWithSeasonEpisode = src.PublishDate.ToString("dd MMMM yyyy '/' HH:mm", new System.Globalization.CultureInfo("pl-PL"));
                
                // False when there is no visibility service or when it returns null.
                dest.IsExtraTileImageVisible = ExtraTileImageVisibilityService?.IsImageVisible(dest) ?? false;
            });
        }
    }
}
