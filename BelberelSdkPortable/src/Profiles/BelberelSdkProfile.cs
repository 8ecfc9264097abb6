/*
 * Registers object-mapping rules that turn tile, EPG, agreement and media-file messages from
 * backend contracts into the SDK's data models and asset models. Configure declares each
 * source-to-destination pair with CreateMap. Many pairs take no action, while others pass one that
 * fills fields by hand. Several Go tile types get no rules of their own and instead fetch, at map
 * time, the action registered for a related type. Guest free-access flags and stream selection
 * depend on the injected configuration, device platform and DRM description. The channel icon role
 * is read lazily from settings and then cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dordenor.Belberel.Tiles.Denormalization;
using Dordenor.Belberel.Tiles.Messages;
using Dordenor.Sdk.Abstractions.DataModels;
using Dordenor.Sdk.Abstractions.Mapper;
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Mapper;
using Dordenor.Video.Agreements.Messages;
using Dordenor.Video.Contracts.Messages;
using Dordenor.Video.Epg.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.DataModels;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Portable.Data;
using Profile = Dordenor.Sdk.Portable.Mapper.Profile;
using AvailableDay = Dordenor.Video.Epg.Messages.AvailableDay;
using BaseTile = Dordenor.Belberel.Tiles.Denormalization.BaseTile;
using CategoryResult = Dordenor.Video.Contracts.Messages.CategoryResult;
using BaseTileDataModel = Dordenor.Sdk.Abstractions.DataModels.BaseTileDataModel;
using CountryResult = Dordenor.Video.Contracts.Messages.CountryResult;
using ImageResult = Dordenor.Video.Contracts.Messages.ImageResult;
using MediaFileResult = Dordenor.Video.Contracts.Messages.MediaFileResult;
using PersonResult = Dordenor.Video.Contracts.Messages.PersonResult;
using SearchGroupResult = Dordenor.Belberel.Tiles.Messages.SearchGroupResult;
using SearchTileResult = Dordenor.Belberel.Tiles.Messages.SearchTileResult;
using TileCategory = Dordenor.Belberel.Tiles.Denormalization.TileCategory;
using TileCountry = Dordenor.Belberel.Tiles.Denormalization.TileCountry;
using TileImage = Dordenor.Belberel.Tiles.Denormalization.TileImage;
using TilePerson = Dordenor.Belberel.Tiles.Denormalization.TilePerson;
using TilePublicationPeriod = Dordenor.Belberel.Tiles.Denormalization.TilePublicationPeriod;
using TileToplist = Dordenor.Belberel.Tiles.Denormalization.TileToplist;

namespace Belberel.Sdk.Portable.Profiles
{
    /// <summary>
    /// The constructor only stores dependencies, and no map exists until Configure runs.
    /// </summary>
    public class BelberelSdkProfile : Profile, IProfile
    {
        private readonly IConfigurationContainer<BelberelSdkConfiguration> configurationContainer;
        private readonly IDevicePlatform devicePlatform;
        private readonly IStringsService stringsService;
        private readonly ISettingsManager settingsManager;
        /// <summary>
        /// Supplies the DRM system type copied onto every playback item and the format type used to
        /// choose its stream.
        /// </summary>
        private readonly Belberel.Sdk.Abstractions.Data.DrmDescription drmDescription;
        private const string defaultIconRoleCodename = "icon";
        /// <summary>
        /// An empty string means the role has not been resolved yet. The property below fills it on
        /// first use.
        /// </summary>
        private string channelIconRoleCodename = string.Empty;
        /// <summary>
        /// On first read, loads the role codename from settings and falls back to "icon" when the
        /// setting is blank. Once a non-blank value is stored, settings are not queried again. The
        /// lookup therefore happens during the first channel mapping, not at construction.
        /// </summary>
        private string ChannelIconRoleCodename
        {
            get
            {
                if (string.IsNullOrWhiteSpace(channelIconRoleCodename))
                {
                    channelIconRoleCodename =settingsManager.GetSetting<string>("Video.Epg.Tiles.TileChannelLogoImageRoleCodename");
                    if (string.IsNullOrWhiteSpace(channelIconRoleCodename))
                    {
                        channelIconRoleCodename = defaultIconRoleCodename;
                    }
                }

                return channelIconRoleCodename;
            }
        }

        public BelberelSdkProfile(IMapper mapperService, IMapperConfiguration mapperConfiguration, IConfigurationContainer<BelberelSdkConfiguration> configurationContainer, IDevicePlatform devicePlatform, IStringsService stringsService, ISettingsManager settingsManager, Belberel.Sdk.Abstractions.Data.DrmDescription drmDescription) : base(mapperService, mapperConfiguration)
        {
            this.configurationContainer = configurationContainer;
            this.devicePlatform = devicePlatform;
            this.stringsService = stringsService;
            this.settingsManager = settingsManager;
            this.drmDescription = drmDescription;
        }

        public void Configure()
        {
            CreateMap<AvailableDay, AvailableDaysDataModel>();

            CreateMap<BaseTile, BaseTileDataModel>();

            CreateMap<CategoryResult, CategoryDataModel>();

            CreateMap<CollectionContentTile, CollectionContentDataModel>();

            CreateMap<CountryResult, CountryDataModel>();

            CreateMap<ImageResult, ImageDataModel>();

            // MediaFileResult uses a named method rather than a lambda, so its DRM-based stream
            // selection lives in MapMediaFileToPlaybackItem.
            CreateMap<MediaFileResult, PlaybackItem>(MapMediaFileToPlaybackItem);

            CreateMap<PersonResult, PersonDataModel>();

            CreateMap<SearchGroupResult, SearchGroupDataModel>();

            CreateMap<SearchTileResult, BaseTileDataModel>();

            CreateMap<TileCategory, CategoryDataModel>();

            CreateMap<TileCountry, CountryDataModel>();

            CreateMap<TileImage, ImageDataModel>();

            CreateMap<TilePerson, PersonDataModel>();

            CreateMap<TilePublicationPeriod, PublicationPeriodDataModel>();

            CreateMap<TileToplist, ToplistDataModel>();

            // Fetches the MediaFileResult action when the mapping runs and applies it to this
            // source. If no such action is found, the null-conditional call does nothing.
            CreateMap<Dordenor.Go.Contracts.Messages.TimedMediaFileResult, PlaybackItem>((src, dest) =>
            {
                var customMapper = mapperConfiguration.GetCustomMapAction<MediaFileResult, PlaybackItem>();
                customMapper?.Invoke(src, dest);
            });

            CreateMap<UserAgreementResult, AgreementModel>((src, dest) =>
            {
                // Reads DefinitionText from dest, not src, so the translated text equals whatever
                // dest already holds when this action runs. A null Value becomes false.
                dest.AgreementTranslatedText = dest.DefinitionText;
                dest.AgreementValue = src.Value ?? false;
            });

            CreateMap<AgreementResult, AgreementModel>((src, dest) =>
            {
                dest.AgreementTranslatedText = dest.DefinitionText;
                dest.AgreementValue = src.Value ?? false;
            });

            CreateMap<EpgProgramTile, ProgramDataModel>((src, dest) =>
            {
                // Channel fields are set only when a channel is attached. OriginalTitle is also
                // assigned inside this block, so a program without a channel gets no OriginalTitle
                // from this action.
                if (src.TileChannel != null)
                {
                    dest.ChannelCodename = src.TileChannel.Codename;
                    dest.ChannelId = src.TileChannel.Id;
                    dest.ChannelName = src.TileChannel.Title;
                    dest.IsChannelPublished = src.TileChannel.IsPublished;
                    dest.ChannelIcon = src.TileChannel.LogoUrl;
                    dest.ChannelIconColorPrimaryUrl = src.TileChannel.LogoColorPrimaryUrl;
                    dest.ChannelIconAndroidTvUrl = src.TileChannel.LogoAndroidTvUrl;
                    dest.OriginalTitle = src.OrginalTitle;
                }

                if (src.People != null)
                {
                    var people = mapperService.Map<List<TilePerson>, List<PersonDataModel>>(src.People);
                    // Groups people by RoleCodename into lists. For example, three people with
                    // roles A, A and B give two keys: A with two entries and B with one.
                    var peopleDistionary = people.GroupBy(p => p.RoleCodename).ToDictionary(g => g.Key, g => g.ToList());
                    dest.People = peopleDistionary;
                }

                // Year is taken from the tile's Date property.
                dest.Year = src.Date;
                dest.Publications = mapperService.Map<List<TilePublicationPeriod>, List<PublicationPeriodDataModel>>(src.Publication);
            });

            CreateMap<EpgChannelTile, ChannelDataModel>((src, dest) =>
            {
                dest.OriginalTitle = src.OrginalTitle;
                // Takes the first image whose Role equals the resolved role, compared with
                // case-sensitive string equality. If Images is null, the result is null.
                var iconUrl = src.Images?.Where(i => i.Role == ChannelIconRoleCodename).Select(i => i.Url).FirstOrDefault();
                // Falls back to images with the default "icon" role only when the configured role
                // is something else, ignoring case. For example, with the setting "logo" and only
                // an "icon" image, that image's Url is used.
                if (string.IsNullOrWhiteSpace(iconUrl) && !ChannelIconRoleCodename.Equals(defaultIconRoleCodename, StringComparison.CurrentCultureIgnoreCase))
                {
                    iconUrl = src.Images?.Where(i => i.Role == defaultIconRoleCodename).Select(i => i.Url).FirstOrDefault();
                }

                dest.ChannelIcon = iconUrl;
            });

            CreateMap<Dordenor.Go.Messages.DordenorGoChannelTile, ChannelDataModel>((src, dest) =>
            {
                // Reuses the EpgChannelTile action, including its icon-role lookup, for Go channel
                // tiles.
                var customMapper = mapperConfiguration.GetCustomMapAction<EpgChannelTile, ChannelDataModel>();
                customMapper?.Invoke(src, dest);
            });

            CreateMap<Dordenor.Go.Messages.DordenorGoProgramTile, ProgramDataModel>((src, dest) =>
            {
                // Reuses the EpgProgramTile action, so Go program tiles get the same channel,
                // people and publication handling.
                var customMapper = mapperConfiguration.GetCustomMapAction<EpgProgramTile, ProgramDataModel>();
                customMapper?.Invoke(src, dest);
            });

            CreateMap<Dordenor.Belberel.Vod.Tiles.Contracts.VodTile, VodDataModel>((src, dest) =>
            {
                if (src.People != null)
                {
                    var people = mapperService.Map<List<TilePerson>, List<PersonDataModel>>(src.People);
                    var peopleDistionary = people.GroupBy(p => p.RoleCodename).ToDictionary(g => g.Key, g => g.ToList());
                    dest.People = peopleDistionary;
                }

                dest.OriginalTitle = src.OrginalTitle;
                dest.Publications = mapperService.Map<List<TilePublicationPeriod>, List<PublicationPeriodDataModel>>(src.Publication);
            });

            CreateMap<Dordenor.Go.Contracts.Messages.DordenorGoVodTile, VodDataModel>((src, dest) =>
            {
                // Reuses the VodTile action for Go VOD tiles.
                var customMapper = mapperConfiguration.GetCustomMapAction<Dordenor.Belberel.Vod.Tiles.Contracts.VodTile, VodDataModel>();
                customMapper?.Invoke(src, dest);
            });

            // collections tiles maping
            CreateMap<BaseTileDataModel, BaseTileModel>();
            // Registers the same source for the interface type too, so callers can map to either
            // destination.
            CreateMap<BaseTileDataModel, IBaseTileModel>();

            // Program assets set only the free-access flag by hand.
            CreateMap<ProgramDataModel, AssetModel>((src, dest) =>
            {
                SetFreeAccessType(src.PurchaseOptions, dest);
            });

            CreateMap<VodDataModel, AssetModel>((src, dest) =>
            {
                // A missing duration becomes -1 rather than null.
                dest.DurationSeconds = src.DurationSeconds.HasValue ? src.DurationSeconds.Value : -1;
                SetFreeAccessType(src.PurchaseOptions, dest);
            });

            CreateMap<CollectionTile, BaseCollectionDataModel>();
            CreateMap<CollectionTile, CollectionDataModel>();
            CreateMap<SeriesTile, BaseCollectionDataModel>();
            CreateMap<SeriesTile, SeriesDataModel>();
        }

        /// <summary>
        /// Returns without touching IsFreeAccess when guest play is disabled. Otherwise it uses the
        /// first purchase option whose PlatformCodename matches the device. The tile counts as free
        /// only if that option is FREE and has no products, and a null product list counts as zero.
        /// For example, a FREE option with one product gives false. With no matching option, or a
        /// null list, the flag is left unchanged.
        /// </summary>
        private void SetFreeAccessType(List<TilePurchaseOption> purchaseOptions, ITileFreeAccessMode tileAvailability)
        {
            if (!configurationContainer.Configuration.CanGuestPlay)
            {
                return;
            }

            var purchaseOption = purchaseOptions?.FirstOrDefault(v => v.PlatformCodename == devicePlatform.PlatformCodename);
            if (purchaseOption != null)
            {
                var productsCount = purchaseOption?.Products?.Count ?? 0;
                tileAvailability.IsFreeAccess = purchaseOption.FreeAccessType == FreeAccessType.FREE && productsCount == 0;
            }
        }

        private void MapMediaFileToPlaybackItem(MediaFileResult src, PlaybackItem dest)
        {
            dest.DrmSystemType = drmDescription.DrmSystemType;
            // DrmSystemType is always set. The stream comes from the first format whose Type
            // matches the DRM description. A null src or Formats, or no match, leaves StreamUrl
            // and MediaTracks unchanged.
            var mediaFormat = src?.Formats?.FirstOrDefault(f => f.Type == drmDescription.MediaFileFormatType);
            if (mediaFormat != null)
            {
                dest.StreamUrl = mediaFormat.Url;
                dest.MediaTracks = mediaFormat.MediaTracks;
            }
        }
    }
}
