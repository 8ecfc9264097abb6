/*
 * Holds the bindable state of a single asset tile: permissions, recording status, channel data,
 * programme timing, descriptive metadata, playback progress and media options. Each property
 * stores its value in a private field and raises change notification through the inherited
 * OnPropertyChanged. Every setter first compares the incoming value with the stored one and
 * returns without notifying when they are equal, so reassigning the same value is silent. Some
 * setters also raise computed properties that read them, always before the property's own name.
 * Derived display strings such as TitleWithSubtitle are stored and set independently, not computed
 * from their parts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Belberel.Tiles.Denormalization;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models.RestrictedContent;

namespace Belberel.Sdk.Abstractions.Models
{
    /// <summary>
    /// One instance satisfies all the listed interfaces at once. A change raised here therefore
    /// reaches every consumer that holds the object, whichever interface type it uses.
    /// </summary>
    public class AssetModel : BaseTileModel, IAssetMetadataVisibilityModel, IEpgAssetPermissionModel,
        IBaseTileModel, ITileTiming, IBaseChannelData, IEpgAssetRecordingStatusModel, IRecordingStatusModel,
        ITilePermissions, ITileFreeAccessMode, IAssetRecordingManagmentModel, IFeaturesManagmentModel, IMetaDataModel,
        IPlayAssetModel, IVodAssetPermissionModel, IRestrictedContentModel, ITileMetadataEpg, ITileMetadata,
        ITileProgress, ITileTitle, ITileMediaFiles, IFavoriteAssetModel, ITileMediaOptions
    {
        /// <summary>
        /// Backing fields have no initializers in this class. Booleans and numbers start at false
        /// or zero, and strings, lists and the nullable values start as null until a setter assigns
        /// them.
        /// </summary>
        private bool isBlackouted;
        private bool isCatchupEnabled;
        private bool isFreeAccess;
        private bool isLPvrEnabled;
        private bool isNpvrEnabled;
        private bool isPpvEnabled;
        private bool isAllowedInPackage;
        private bool isAllowedInRegion;
        private bool hasPlayableStream;
        /// <summary>
        /// A few fields are named differently from their properties: isRecordingSeries backs
        /// IsSeriesScheduled, isRegionRestricted backs IsRegionRestrictionEnabled, and
        /// episodeNumber backs EpisodeNum.
        /// </summary>
        private RecordingType recordingType;
        private bool isRecordingSeries;
        private int recordingId;
        private string recordingSeriesId;
        private int recordingOrderId;
        private bool isRegionRestricted;
        private bool isSeriesRecordingEnabled;
        private bool isRecorded;
        private bool isScheduled;
        private bool canRecord;
        private DateTimeOffset? retentionTime;
        private string countries;
        private string description;
        private string originalTitle;
        private int? year;
        private int? ageRating;
        private bool canWatchAsset;
        private string castImage;
        private int channelId;
        private string channelCodename;
        private string channelName;
        private bool isChannelPublished;
        private string channelIcon;
        private int continueWatchingSeconds;
        private bool isChannelIconVisible;
        private bool isNuragoEnabled;
        private bool isTimeshiftEnabled;
        private string mainGenre;
        private DateTimeOffset start;
        private int startPosition;
        private DateTimeOffset stop;
        private int? timeshiftSeconds;
        private bool isAdultContent;
        private string genre;
        private string episodeNumber;
        private string seasonNum;
        private string titleDescription;
        private string seasonEpisodeShortForm;
        private string genreWithSeasonEpisode;
        private double progress;
        private double watchingProgress;
        private AssetType assetType;
        private string title;
        private string subTitle;
        private string titleWithSubtitle;
        /// <summary>
        /// The list fields hold whatever instance the setter was given, so the caller and this
        /// model share that list.
        /// </summary>
        private List<string> productCodenames;
        private List<TileRegionRestriction> regionRestrictions;
        private List<MediaFileResult> mediaFiles;
        private List<TileMediaTrack> availableAudioTracks;
        private List<TileMediaTrack> availableSubtitles;
        private List<TileQualityLevel> qualityLevels;
        private string timeRange;
        private string duration;
        private int durationSeconds;
        private string coverImageUrl;
        private bool hideInEpg;
        private bool visibleOnlyIfBought;
        private bool canBuyInSvod;
        private DateTimeOffset? catchupAvailableTo;
        private DateTimeOffset? catchupAvailableFrom;
        private string distributorCodename;
        private string distributorName;
        private double? filmwebRating;
        private string posterImageUrl;
        private CatchupInfo catchupInfo;
        private bool isFavorite;
        private bool isToggleFavoritesControlVisible;

        #region Implementacja interfejsów
        /// <summary>
        /// These visibility flags are computed on each read and have no storage. A value that is
        /// null, empty or only whitespace counts as absent, so a Description of "  " gives
        /// ShowAssetDescription false.
        /// </summary>
        public bool ShowAssetDescription => !string.IsNullOrWhiteSpace(Description);
        public bool ShowCountries => !string.IsNullOrWhiteSpace(Countries);
        /// <summary>
        /// Both null and zero hide the year. Year 2019 gives true, while Year 0 or null gives
        /// false.
        /// </summary>
        public bool ShowYear => Year.HasValue && Year != 0;
        public bool ShowOriginalTitle => !string.IsNullOrWhiteSpace(OriginalTitle);
        public bool ShowTitleDescription => !string.IsNullOrWhiteSpace(TitleDescription);

        /// <summary>
        /// This is the setter pattern used throughout: write the field and notify only when the
        /// value really changes. Setting true twice raises one notification, not two.
        /// </summary>
        public bool IsBlackouted
        {
            get => isBlackouted;
            set
            {
                if (isBlackouted != value)
                {
                    isBlackouted = value;
                    OnPropertyChanged(nameof(IsBlackouted));
                }
            }
        }

        public bool IsCatchupEnabled
        {
            get => isCatchupEnabled;
            set
            {
                if (isCatchupEnabled != value)
                {
                    isCatchupEnabled = value;
                    OnPropertyChanged(nameof(IsCatchupEnabled));
                }
            }
        }

        public bool IsFreeAccess
        {
            get => isFreeAccess;
            set
            {
                if (isFreeAccess != value)
                {
                    isFreeAccess = value;
                    OnPropertyChanged(nameof(IsFreeAccess));
                }
            }
        }

        public bool IsLPvrEnabled
        {
            get =>isLPvrEnabled;
            set
            {
                if (isLPvrEnabled != value)
                {
                    isLPvrEnabled = value;
                    OnPropertyChanged(nameof(IsLPvrEnabled));
                }
            }
        }

        public bool IsNPvrEnabled
        {
            get => isNpvrEnabled;
            set
            {
                if (isNpvrEnabled != value)
                {
                    isNpvrEnabled = value;
                    OnPropertyChanged(nameof(IsNPvrEnabled));
                }
            }
        }

        public bool IsPpvEnabled 
        {
            get => isPpvEnabled;
            set
            {
                if (isPpvEnabled != value)
                {
                    isPpvEnabled = value;
                    OnPropertyChanged(nameof(IsPpvEnabled));
                }
            }
        }

        public bool IsAllowedInPackage
        {
            get => isAllowedInPackage;
            set
            {
                if (isAllowedInPackage != value)
                {
                    isAllowedInPackage = value;
                    OnPropertyChanged(nameof(IsAllowedInPackage));
                }
            }
        }

        public bool IsAllowedInRegion
        {
            get => isAllowedInRegion;
            set
            {
                if (isAllowedInRegion != value)
                {
                    isAllowedInRegion = value;
                    OnPropertyChanged(nameof(IsAllowedInRegion));
                }
            }
        }

        public bool HasPlayableStream
        {
            get => hasPlayableStream;
            set
            {
                if (hasPlayableStream != value)
                {
                    hasPlayableStream = value;
                    OnPropertyChanged(nameof(HasPlayableStream));
                }
            }
        }

        /// <summary>
        /// The enum comparison is by underlying value, so assigning the current RecordingType again
        /// raises nothing.
        /// </summary>
        public RecordingType RecordingType 
        {
            get => recordingType;
            set
            {
                if (recordingType != value)
                {
                    recordingType = value;
                    OnPropertyChanged(nameof(RecordingType));
                }
            }
        }

        /// <summary>
        /// The notification carries the property name IsSeriesScheduled, not the field name
        /// isRecordingSeries, so bindings must use the property name.
        /// </summary>
        public bool IsSeriesScheduled 
        {
            get => isRecordingSeries;
            set
            {
                if (isRecordingSeries != value)
                {
                    isRecordingSeries = value;
                    OnPropertyChanged(nameof(IsSeriesScheduled));
                }
            }
        }

        /// <summary>
        /// RecordingId, RecordingSeriesId and RecordingOrderId are stored independently. Setting
        /// one neither clears nor checks the others.
        /// </summary>
        public int RecordingId 
        {
            get => recordingId;
            set
            {
                if (recordingId != value)
                {
                    recordingId = value;
                    OnPropertyChanged(nameof(RecordingId));
                }
            }
        }

        public string RecordingSeriesId 
        {
            get => recordingSeriesId;
            set
            {
                // The comparison is ordinal. "abc" to "ABC" counts as a change and notifies, and
                // so does null to "", because ordinal equality does not treat null and empty as
                // equal.
                if (!string.Equals(recordingSeriesId, value, StringComparison.Ordinal))
                {
                    recordingSeriesId = value;
                    OnPropertyChanged(nameof(RecordingSeriesId));
                }
            }
        }

        public int RecordingOrderId
        {
            get => recordingOrderId;
            set
            {
                if (recordingOrderId != value)
                {
                    recordingOrderId = value;
                    OnPropertyChanged(nameof(RecordingOrderId));
                }
            }
        }

        /// <summary>
        /// The public name differs from the backing field isRegionRestricted. The notification uses
        /// the public name.
        /// </summary>
        public bool IsRegionRestrictionEnabled
        {
            get => isRegionRestricted;
            set
            {
                if (isRegionRestricted != value)
                {
                    isRegionRestricted = value;
                    OnPropertyChanged(nameof(IsRegionRestrictionEnabled));
                }
            }
        }

        public bool IsSeriesRecordingEnabled
        {
            get => isSeriesRecordingEnabled;
            set
            {
                if (isSeriesRecordingEnabled != value)
                {
                    isSeriesRecordingEnabled = value;
                    OnPropertyChanged(nameof(IsSeriesRecordingEnabled));
                }
            }
        }

        public bool IsRecorded 
        {
            get => isRecorded;
            set
            {
                if (isRecorded != value)
                {
                    isRecorded = value;
                    OnPropertyChanged(nameof(IsRecorded));
                }
            }
        }

        public bool IsScheduled
        {
            get => isScheduled;
            set
            {
                if (isScheduled != value)
                {
                    isScheduled = value;
                    OnPropertyChanged(nameof(IsScheduled));
                }
            }
        }

        public bool CanRecord 
        {
            get => canRecord;
            set
            {
                if (canRecord != value)
                {
                    canRecord = value;
                    OnPropertyChanged(nameof(CanRecord));
                }
            }
        }

        /// <summary>
        /// Nullable dates are compared with the static object.Equals. Two nulls are equal, null
        /// against a value is a change, and two values are compared with DateTimeOffset equality.
        /// </summary>
        public DateTimeOffset? RetentionTime 
        {
            get => retentionTime;
            set
            {
                // DateTimeOffset equality compares the instant, not the offset. Replacing
                // 12:00+00:00 with 14:00+02:00 is treated as equal, so it returns here and the old
                // offset stays stored.
                if (Equals(retentionTime, value))
                {
                    return;

                }
                retentionTime = value;
                OnPropertyChanged(nameof(RetentionTime));
            }
        }

        public string Countries
        {
            get => countries;
            set
            {
                if (!string.Equals(countries, value, StringComparison.Ordinal))
                {
                    countries = value;
                    // ShowCountries is raised after the field is assigned, so a listener reading
                    // it during the callback already sees the new value. The same applies in
                    // Description, OriginalTitle, Year, TitleDescription and PosterImageUrl.
                    OnPropertyChanged(nameof(ShowCountries));
                    OnPropertyChanged(nameof(Countries));
                }
            }
        }

        public string Description
        {
            get => description;
            set
            {
                if (!string.Equals(description, value, StringComparison.Ordinal))
                {
                    description = value;
                    OnPropertyChanged(nameof(ShowAssetDescription));
                    OnPropertyChanged(nameof(Description));
                }
            }
        }

        public string OriginalTitle
        {
            get => originalTitle;
            set
            {
                if (!string.Equals(originalTitle, value, StringComparison.Ordinal))
                {
                    originalTitle = value;
                    OnPropertyChanged(nameof(ShowOriginalTitle));
                    OnPropertyChanged(nameof(OriginalTitle));
                }
            }
        }

        public int? Year
        {
            get => year;
            set
            {
                // Null and zero are different here, so changing Year from null to 0 raises
                // ShowYear even though ShowYear stays false in both cases.
                if (Equals(year, value))
                {
                    return;

                }
                year = value;
                OnPropertyChanged(nameof(ShowYear));
                OnPropertyChanged(nameof(Year));
            }
        }

        public int? AgeRating
        {
            get => ageRating;
            set
            {
                // Nullable ints compare by value through boxing. 12 replacing 12 is silent, and 12
                // replacing null notifies.
                if (Equals(ageRating, value))
                {
                    return;
                }
                ageRating = value;
                OnPropertyChanged(nameof(AgeRating));
            }
        }

        public bool CanWatchAsset 
        {
            get => canWatchAsset;
            set
            {
                // This setter uses the early-return form of the same check. Both forms behave the
                // same: no field write and no event when the value is equal.
                if (canWatchAsset == value)
                {
                    return;
                }
                canWatchAsset = value;
                OnPropertyChanged(nameof(CanWatchAsset));
            }
        }

        public string CastImage
        {
            get => castImage;
            set
            {
                if (!string.Equals(castImage, value, StringComparison.Ordinal))
                {
                    castImage = value;
                    OnPropertyChanged(nameof(CastImage));
                }
            }
        }

        /// <summary>
        /// ChannelId, ChannelCodename, ChannelName, ChannelIcon and IsChannelPublished are
        /// independent fields. Changing the id does not reset the name or icon, so a caller moving
        /// the tile to another channel must set each one.
        /// </summary>
        public int ChannelId
        {
            get => channelId;
            set
            {
                if (channelId != value)
                {
                    channelId = value;
                    OnPropertyChanged(nameof(ChannelId));
                }
            }
        }

        public string ChannelCodename
        {
            get => channelCodename;
            set
            {
                if (!string.Equals(channelCodename, value, StringComparison.Ordinal))
                {
                    channelCodename = value;
                    OnPropertyChanged(nameof(ChannelCodename));
                }
            }
        }

        public string ChannelName
        {
            get => channelName;
            set
            {
                if (!string.Equals(channelName, value, StringComparison.Ordinal))
                {
                    channelName = value;
                    OnPropertyChanged(nameof(ChannelName));
                }
            }
        }

        public bool IsChannelPublished 
        {
            get => isChannelPublished;
            set
            {
                if (isChannelPublished != value)
                {
                    isChannelPublished = value;
                    OnPropertyChanged(nameof(IsChannelPublished));
                }
            }
        }

        public string ChannelIcon
        {
            get => channelIcon;
            set
            {
                if (!string.Equals(channelIcon, value, StringComparison.Ordinal))
                {
                    channelIcon = value;
                    OnPropertyChanged(nameof(ChannelIcon));
                }
            }
        }

        /// <summary>
        /// This is a plain stored number. Nothing here keeps it related to StartPosition, Progress
        /// or DurationSeconds.
        /// </summary>
        public int ContinueWatchingSeconds
        {
            get => continueWatchingSeconds;
            set
            {
                if (continueWatchingSeconds != value)
                {
                    continueWatchingSeconds = value;
                    OnPropertyChanged(nameof(ContinueWatchingSeconds));
                }
            }
        }

        public bool IsChannelIconVisible 
        {
            get => isChannelIconVisible;
            set
            {
                if (isChannelIconVisible != value)
                {
                    isChannelIconVisible = value;
                    OnPropertyChanged(nameof(IsChannelIconVisible));
                }
            }
        }

        public bool IsNuragoEnabled 
        {
            get => isNuragoEnabled;
            set
            {
                if (isNuragoEnabled != value)
                {
                    isNuragoEnabled = value;
                    OnPropertyChanged(nameof(IsNuragoEnabled));
                }
            }
        }

        public bool IsTimeshiftEnabled 
        {
            get => isTimeshiftEnabled;
            set
            {
                if (isTimeshiftEnabled != value)
                {
                    isTimeshiftEnabled = value;
                    OnPropertyChanged(nameof(IsTimeshiftEnabled));
                }
            }
        }

        public string MainGenre
        {
            get => mainGenre;
            set
            {
                if (!string.Equals(mainGenre, value, StringComparison.Ordinal))
                {
                    mainGenre = value;
                    OnPropertyChanged(nameof(MainGenre));
                }
            }
        }

        /// <summary>
        /// The == operator on DateTimeOffset compares UTC instants. The same moment written with a
        /// different offset counts as no change and leaves the earlier offset in place.
        /// </summary>
        public DateTimeOffset Start
        {
            get => start;
            set
            {
                if (start == value)
                {
                    return;
                }
                start = value;
                OnPropertyChanged(nameof(Start));
            }
        }

        public int StartPosition
        {
            get => startPosition;
            set
            {
                if (startPosition != value)
                {
                    startPosition = value;
                    OnPropertyChanged(nameof(StartPosition));
                }
            }
        }

        /// <summary>
        /// The same instant comparison applies as for Start. Start and Stop are set separately, and
        /// nothing here requires Stop to be later than Start.
        /// </summary>
        public DateTimeOffset Stop
        {
            get => stop;
            set
            {
                if (stop == value)
                    return;
                stop = value;
                OnPropertyChanged(nameof(Stop));
            }
        }

        public int? TimeshiftSeconds
        {
            get => timeshiftSeconds;
            set
            {
                // Null and 0 are distinct values. Moving from no timeshift (null) to 0 seconds
                // raises a notification.
                if (Equals(timeshiftSeconds, value))
                {
                    return;
                }
                timeshiftSeconds = value;
                OnPropertyChanged(nameof(TimeshiftSeconds));
            }
        }

        public bool IsAdultContent 
        {
            get => isAdultContent;
            set
            {
                if (isAdultContent == value)
                {
                    return;
                }
                isAdultContent = value;
                OnPropertyChanged(nameof(IsAdultContent));
            }
        }

        public string Genre
        {
            get => genre;
            set
            {
                if (!string.Equals(genre, value, StringComparison.Ordinal))
                {
                    genre = value;
                    OnPropertyChanged(nameof(Genre));
                }
            }
        }

        /// <summary>
        /// The property is EpisodeNum and the field is episodeNumber. SeasonEpisodeShortForm is not
        /// rebuilt when this value or SeasonNum changes.
        /// </summary>
        public string EpisodeNum
        {
            get => episodeNumber;
            set
            {
                if (!string.Equals(episodeNumber, value, StringComparison.Ordinal))
                {
                    episodeNumber = value;
                    OnPropertyChanged(nameof(EpisodeNum));
                }
            }
        }

        public string SeasonNum
        {
            get => seasonNum;
            set
            {
                if (!string.Equals(seasonNum, value, StringComparison.Ordinal))
                {
                    seasonNum = value;
                    OnPropertyChanged(nameof(SeasonNum));
                }
            }
        }

        public string TitleDescription
        {
            get => titleDescription;
            set
            {
                if (!string.Equals(titleDescription, value, StringComparison.Ordinal))
                {
                    titleDescription = value;
                    OnPropertyChanged(nameof(ShowTitleDescription));
                    OnPropertyChanged(nameof(TitleDescription));
                }
            }
        }

        /// <summary>
        /// This is a stored string, not derived from SeasonNum or EpisodeNum. Whoever fills the
        /// model must keep the two consistent.
        /// </summary>
        public string SeasonEpisodeShortForm
        {
            get => seasonEpisodeShortForm;
            set
            {
                if (!string.Equals(seasonEpisodeShortForm, value, StringComparison.Ordinal))
                {
                    seasonEpisodeShortForm = value;
                    OnPropertyChanged(nameof(SeasonEpisodeShortForm));
                }
            }
        }

        /// <summary>
        /// Also stored independently. Changing Genre or MainGenre leaves this combined text as it
        /// was.
        /// </summary>
        public string GenreWithSeasonEpisode
        {
            get => genreWithSeasonEpisode;
            set
            {
                if (!string.Equals(genreWithSeasonEpisode, value, StringComparison.Ordinal))
                {
                    genreWithSeasonEpisode = value;
                    OnPropertyChanged(nameof(GenreWithSeasonEpisode));
                }
            }
        }

        public double Progress 
        {
            get => progress;
            set
            {
                // The == operator on doubles means NaN never equals itself, so assigning NaN again
                // raises a notification every time. 0.0 and -0.0 compare equal, so switching
                // between them is silent.
                if (progress == value)
                {
                    return;
                }
                progress = value;
                OnPropertyChanged(nameof(Progress));
            }
        }

        public double WatchingProgress 
        {
            get => watchingProgress;
            set
            {
                // WatchingProgress follows the same double comparison as Progress, and the two are
                // unrelated fields.
                if (watchingProgress == value)
                {
                    return;
                }
                watchingProgress = value;
                OnPropertyChanged(nameof(WatchingProgress));
            }
        }

        /// <summary>
        /// IsCurrent, IsVod and IsPrg are computed from AssetType. Raising them here is the only
        /// way their bindings learn of a change, and they go out before AssetType itself.
        /// </summary>
        public AssetType AssetType
        {
            get => assetType;
            set
            {
                if (assetType == value)
                {
                    return;
                }
                assetType = value;
                OnPropertyChanged(nameof(IsCurrent));
                OnPropertyChanged(nameof(IsVod));
                OnPropertyChanged(nameof(IsPrg));
                OnPropertyChanged(nameof(AssetType));
            }
        }

        /// <summary>
        /// True only for EpgLive. Any other type, including Vod, gives false.
        /// </summary>
        public bool IsCurrent => AssetType == AssetType.EpgLive;

        public string Title
        {
            get => title;
            set
            {
                if (!string.Equals(title, value, StringComparison.Ordinal))
                {
                    title = value;
                    OnPropertyChanged(nameof(Title));
                }
            }
        }

        public string SubTitle
        {
            get => subTitle;
            set
            {
                if (!string.Equals(subTitle, value, StringComparison.Ordinal))
                {
                    subTitle = value;
                    OnPropertyChanged(nameof(SubTitle));
                }
            }
        }

        /// <summary>
        /// TitleWithSubtitle is stored, not composed. Setting Title or SubTitle does not change it,
        /// and its own setter does not change them.
        /// </summary>
        public string TitleWithSubtitle
        {
            get => titleWithSubtitle;
            set
            {
                if (!string.Equals(titleWithSubtitle, value, StringComparison.Ordinal))
                {
                    titleWithSubtitle = value;
                    OnPropertyChanged(nameof(TitleWithSubtitle));
                }
            }
        }

        /// <summary>
        /// The analyzer rule against settable collection properties is suppressed here and on the
        /// other list properties, because the setter exists so the whole list can be replaced.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "As the list is initialized in the constructor, allow the object provider to set the list"
        )]
        public List<string> ProductCodenames
        {
            get => productCodenames;
            set
            {
                // List<T> does not override Equals, so this compares references. Assigning a new
                // list with identical contents notifies. Adding to or removing from the current
                // list in place goes through no setter and raises nothing.
                if (Equals(productCodenames, value))
                {
                    return;
                }
                productCodenames = value;
                OnPropertyChanged(nameof(ProductCodenames));
            }
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "As the list is initialized in the constructor, allow the object provider to set the list"
        )]
        public List<TileRegionRestriction> RegionRestrictions
        {
            get => regionRestrictions;
            set
            {
                // The same reference comparison applies. Assigning null when the field is already
                // null is silent, and null against any list is a change.
                if (Equals(regionRestrictions, value))
                {
                    return;
                }
                regionRestrictions = value;
                OnPropertyChanged(nameof(RegionRestrictions));
            }
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "As the list is initialized in the constructor, allow the object provider to set the list"
        )]
        public List<MediaFileResult> MediaFiles
        {
            get => mediaFiles;
            set
            {
                // The same rule holds here. To have listeners refresh after editing media files,
                // assign a different list instance.
                if (Equals(mediaFiles, value))
                {
                    return;
                }
                mediaFiles = value;
                OnPropertyChanged(nameof(MediaFiles));
            }
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "As the list is initialized in the constructor, allow the object provider to set the list"
        )]
        public List<TileMediaTrack> AvailableAudioTracks
        {
            get => availableAudioTracks;
            set
            {
                if (Equals(availableAudioTracks, value))
                {
                    return;
                }
                availableAudioTracks = value;
                OnPropertyChanged(nameof(AvailableAudioTracks));
            }
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "As the list is initialized in the constructor, allow the object provider to set the list"
        )]
        public List<TileMediaTrack> AvailableSubtitles
        {
            get => availableSubtitles;
            set
            {
                // Subtitles and audio tracks are stored in separate lists. Replacing one leaves
                // the other untouched.
                if (Equals(availableSubtitles, value))
                {
                    return;
                }
                availableSubtitles = value;
                OnPropertyChanged(nameof(AvailableSubtitles));
            }
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "As the list is initialized in the constructor, allow the object provider to set the list"
        )]
        public List<TileQualityLevel> QualityLevels
        {
            get => qualityLevels;
            set
            {
                if (Equals(qualityLevels, value))
                {
                    return;
                }
                qualityLevels = value;
                OnPropertyChanged(nameof(QualityLevels));
            }
        }

        public string TimeRange 
        {
            get => timeRange;
            set
            {
                if (!string.Equals(timeRange, value, StringComparison.Ordinal))
                {
                    timeRange = value;
                    OnPropertyChanged(nameof(TimeRange));
                }
            }
        }

        /// <summary>
        /// Duration text and DurationSeconds are not kept in sync. Setting 5400 seconds does not
        /// update this string, and the reverse is also true.
        /// </summary>
        public string Duration
        {
            get => duration;
            set
            {
                if (!string.Equals(duration, value, StringComparison.Ordinal))
                {
                    duration = value;
                    OnPropertyChanged(nameof(Duration));
                }
            }
        }

        public int DurationSeconds 
        {
            get => durationSeconds;
            set
            {
                if (durationSeconds != value)
                {
                    durationSeconds = value;
                    OnPropertyChanged(nameof(DurationSeconds));
                }
            }
        }

        public string CoverImageUrl
        {
            get => coverImageUrl;
            set
            {
                if (!string.Equals(coverImageUrl, value, StringComparison.Ordinal))
                {
                    coverImageUrl = value;
                    OnPropertyChanged(nameof(CoverImageUrl));
                }
            }
        }

        public bool HideInEpg 
        {
            get => hideInEpg;
            set
            {
                if (hideInEpg == value)
                {
                    return;
                }
                hideInEpg = value;
                OnPropertyChanged(nameof(HideInEpg));
            }
        }

        public bool VisibleOnlyIfBought 
        {
            get => visibleOnlyIfBought;
            set
            {
                if (visibleOnlyIfBought == value)
                {
                    return;
                }
                visibleOnlyIfBought = value;
                OnPropertyChanged(nameof(VisibleOnlyIfBought));
            }
        }

        public bool CanBuyInSvod 
        {
            get => canBuyInSvod;
            set
            {
                if (canBuyInSvod == value)
                {
                    return;
                }
                canBuyInSvod = value;
                OnPropertyChanged(nameof(CanBuyInSvod));
            }
        }

        /// <summary>
        /// CatchupAvailableFrom and CatchupAvailableTo use the same instant-based equality as
        /// RetentionTime. Nothing here checks that From comes before To or ties them to
        /// CatchupInfo.
        /// </summary>
        public DateTimeOffset? CatchupAvailableTo 
        {
            get => catchupAvailableTo;
            set
            {
                if (Equals(catchupAvailableTo, value))
                {
                    return;
                }
                catchupAvailableTo = value;
                OnPropertyChanged(nameof(CatchupAvailableTo));
            }
        }

        public DateTimeOffset? CatchupAvailableFrom 
        {
            get => catchupAvailableFrom;
            set
            {
                if (Equals(catchupAvailableFrom, value))
                {
                    return;
                }
                catchupAvailableFrom = value;
                OnPropertyChanged(nameof(CatchupAvailableFrom));
            }
        }

        /// <summary>
        /// IsPrg is simply the negation of IsVod, so it is true for every non-Vod type, including
        /// EpgLive, where IsCurrent is also true.
        /// </summary>
        public bool IsPrg => !IsVod;

        public bool IsVod => AssetType == AssetType.Vod;

        public string DistributorCodename 
        {
            get => distributorCodename;
            set
            {
                if (!string.Equals(distributorCodename, value, StringComparison.Ordinal))
                {
                    distributorCodename = value;
                    OnPropertyChanged(nameof(DistributorCodename));
                }
            }
        }

        public string DistributorName 
        {
            get => distributorName;
            set
            {
                if (!string.Equals(distributorName, value, StringComparison.Ordinal))
                {
                    distributorName = value;
                    OnPropertyChanged(nameof(DistributorName));
                }
            }
        }

        /// <summary>
        /// Boxed double equality treats NaN as equal to NaN, unlike the == check in Progress.
        /// Assigning NaN over NaN here is silent.
        /// </summary>
        public double? FilmwebRating 
        {
            get => filmwebRating;
            set
            {
                if (Equals(filmwebRating, value))
                {
                    return;
                }
                filmwebRating = value;
                OnPropertyChanged(nameof(FilmwebRating));
            }
        }

        public string PosterImageUrl 
        {
            get => posterImageUrl; 
            set
            {
                if (!string.Equals(posterImageUrl, value, StringComparison.Ordinal))
                {
                    posterImageUrl = value;
                    // HasPosterImage reads PosterImageUrl, so it is raised on every URL change,
                    // including one between "" and " " where its value stays false.
                    OnPropertyChanged(nameof(HasPosterImage));
                    OnPropertyChanged(nameof(PosterImageUrl));
                }
            }
        }

        /// <summary>
        /// Computed on each read with no field. Whitespace-only URLs count as no image.
        /// </summary>
        public bool HasPosterImage => !string.IsNullOrWhiteSpace(PosterImageUrl);

        public CatchupInfo CatchupInfo 
        {
            get => catchupInfo;
            set
            {
                // Equality is whatever CatchupInfo defines. Without an Equals override that is
                // reference identity, so a new object with the same contents would notify.
                if (!Equals(catchupInfo, value))
                {
                    catchupInfo = value;
                    OnPropertyChanged(nameof(CatchupInfo));
                }
            }
        }

        /// <summary>
        /// IsFavorite is settable from outside, unlike IsToggleFavoritesControlVisible below.
        /// </summary>
        public bool IsFavorite 
        {
            get => isFavorite; 
            set
            {
                if (isFavorite == value)
                {
                    return;
                }
                isFavorite = value;
                OnPropertyChanged(nameof(IsFavorite));
            }
        }

        public bool IsToggleFavoritesControlVisible 
        {
            get => isToggleFavoritesControlVisible; 
            // The setter is private, so code outside this class can only read the flag. It still
            // raises a notification on a real change, like the other properties.
            private set
            {
                if (isToggleFavoritesControlVisible == value)
                {
                    return;
                }
                isToggleFavoritesControlVisible = value;
                OnPropertyChanged(nameof(IsToggleFavoritesControlVisible));
            }
        }
        #endregion
    }
}
