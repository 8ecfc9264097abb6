/*
 * Maps the DordenorGo VOD tile to its data model and the data model to list and recommendation tiles: the Belberel
 * VOD maps first, then the asset type, poster, metadata line and the extra tile image.
 */
using System.Collections.Generic;
using System.Linq;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Mapper;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Mapper;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.DataModels;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using DordenorGo.Sdk.Abstractions.Services;
using DordenorGo.Sdk.Portable.Data;
using DordenorGo.Sdk.Portable.DataModels;
using DordenorGo.Sdk.Portable.Models;
using DordenorGo.Sdk.XF.Services.Implementations;
using DordenorGo.Sdk.XF.Tiles.Models;

namespace DordenorGo.Sdk.XF.Profiles
{
    public class VodProfile : Profile, IProfile
    {
        protected readonly IScreenDimensionsManager screenDimensionsManager;
        protected readonly IConfigurationContainer<IgoSdkConfiguration> configurationContainer;
        protected readonly IDevicePlatform devicePlatform;
        protected readonly IStringsService stringsService;
        protected readonly IDayFormatService dayFormatService;
        protected readonly IMetadataService metadataService;

        public VodProfile(IMapper mapperService, IMapperConfiguration mapperConfiguration,
            IScreenDimensionsManager screenDimensionsManager, IConfigurationContainer<IgoSdkConfiguration> configurationContainer,
            IDevicePlatform devicePlatform, IStringsService stringsService, IDayFormatService dayFormatService,
            IMetadataService metadataService) : base(mapperService, mapperConfiguration)
        {
            this.screenDimensionsManager = screenDimensionsManager;
            this.configurationContainer = configurationContainer;
            this.devicePlatform = devicePlatform;
            this.stringsService = stringsService;
            this.dayFormatService = dayFormatService;
            this.metadataService = metadataService;
        }

        protected ExtraTileImageVisibilityService ExtraTileImageVisibilityService { get; set; } = new ExtraTileImageVisibilityService();

        public void Configure()
        {
            CreateMap<DordenorGoVodTile, IgoVodDataModel>((src, dest) =>
            {
                mapperConfiguration.GetCustomMapAction<DordenorGoVodTile, VodDataModel>()?.Invoke(src, dest);
            });

            CreateMap<IgoVodDataModel, IgoListTileModel>((src, dest) =>
            {
                dest.AssetType = AssetType.Vod;
                mapperConfiguration.GetCustomMapAction<VodDataModel, AssetModel>()?.Invoke(src, dest);
                dest.PosterImageUrl = GetMainImage(src.Images, "poster")?.Url;
                dest.TitleDescription = metadataService.GetMetadata(src);
            });

            CreateMap<IgoVodDataModel, RecommendationTileModel>((src, dest) =>
            {
                mapperConfiguration.GetCustomMapAction<IgoVodDataModel, IgoListTileModel>()?.Invoke(src, dest);
                dest.OriginalPosterUrl = GetMainImage(src.Images, "poster")?.Url;
                dest.IsExtraTileImageVisible = ExtraTileImageVisibilityService?.IsImageVisible(dest) ?? false;
            });
        }

        protected ImageDataModel GetMainImage(IEnumerable<ImageDataModel> images, string role)
        {
            var roleImages = images?.Where(i => i.Role == role).ToList();
            return roleImages?.FirstOrDefault(i => i.IsMain) ?? roleImages?.FirstOrDefault();
        }
    }
}
