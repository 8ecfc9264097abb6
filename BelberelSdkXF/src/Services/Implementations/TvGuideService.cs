/*
 * Builds the data behind a TV guide screen: the channel list with optional favourites-first
 * ordering, the available days, programs for one channel or for one hour as tile models, and
 * per-tile watching statuses merged from permission checks and network PVR recordings. The
 * codename of the asset now playing is seeded in the constructor from a live player and refreshed
 * on each player asset update, and it marks tiles as watched. GetAssetsStatusesAsync returns
 * statuses keyed by tile Id, which UpdateAssetsStatuses copies onto tile models, and
 * UpdatePlayButtonIcons and CheckIsPlayVisible then read those flags. A single-slot semaphore
 * serialises GetChannelsAsync, and Dispose releases it.
 */
namespace Belberel.Sdk.XF.Services.Implementations
{
    using Dordenor.Go.Contracts.Configurations;
    using Belberel.Sdk.Abstractions.Data;
    using Belberel.Sdk.Abstractions.DataModels;
    using Belberel.Sdk.Abstractions.Models;
    using Belberel.Sdk.Abstractions.Services;
    using Belberel.Sdk.Portable.Data;
    using Belberel.Sdk.Portable.Models;
    using Belberel.Sdk.Portable.Services;
    using Belberel.Sdk.Portable.Utils;
    using Dordenor.Sdk.Abstractions.Mapper;
    using Dordenor.Sdk.Abstractions.Models;
    using Dordenor.Sdk.Abstractions.Services;
    using Dordenor.Sdk.Abstractions.Tiles;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Reactive.Linq;
    using Dordenor.Video.Contracts.Messages;
    using Dordenor.Video.Pvr.Messages;
    using Dordenor.Sdk.Abstractions;

    /// <summary>   TV guide service. </summary>
    ///
    /// <seealso cref="T:System.IDisposable"/>

    public class TvGuideService : ITvGuideService, IDisposable
    {
        /// <summary>   Many of application setting related methods are . </summary>
        protected readonly IAppDataContainer<BelberelSdkAppData> appDataContainer;
        /// <summary>   The assets filter service. </summary>
        protected readonly IAssetsFilterService assetsFilterService;
        /// <summary>   The configuration container. </summary>
        protected readonly IConfigurationContainer<BelberelSdkConfiguration> configurationContainer;
        /// <summary>   Information describing the day format. </summary>
        protected readonly IDayFormatService dayFormatService;
        /// <summary>   Information describing the epg tile api. </summary>
        protected readonly IEpgTileApiConnector epgTileApiConnector;
        /// <summary>   The mapper. </summary>
        protected readonly IMapper mapper;
        /// <summary>   The player manager service. </summary>
        protected readonly IPlayerManagerServiceXf playerManagerService;
        /// <summary>   Information describing the permission. </summary>
        protected readonly IPermissionService permissionService;
        /// <summary>   Information describing the user. </summary>
        protected readonly IUserManager userManager;
        /// <summary>   The network pvr recordings manager. </summary>
        protected readonly INetworkPvrRecordingsManager networkPvrRecordingsManager;
        /// <summary>   Information describing the string. </summary>
        protected readonly IStringsService stringService;
        /// <summary>   Information describing the tile model. </summary>
        protected readonly ITileModelFactory tileModelFactory;
        /// <summary>   true to disposed. </summary>
        protected bool disposed;
        /// <summary>   true to has playable stream. </summary>
        protected bool hasPlayableStream;
        /// <summary>   The playing asset codename. </summary>
        protected string playingAssetCodename;
        /// <summary>   The semaphore. </summary>
        protected SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        #region ctor

        /// <summary>   Constructor. </summary>
        ///
        /// <param name="appDataContainer">             The application data container. </param>
        /// <param name="assetsFilterService">          The assets filter service. </param>
        /// <param name="configurationContainer">       The configuration container. </param>
        /// <param name="dayFormatService">             The day format service. </param>
        /// <param name="epgTileApiConnector">          The EPG tile API connector. </param>
        /// <param name="mapper">                       The mapper. </param>
        /// <param name="permissionService">            The permission service. </param>
        /// <param name="playerManagerService">         The player manager service. </param>
        /// <param name="networkPvrRecordingsManager">  Information describing the network pvr recordings manager. </param>
        /// <param name="stringService">                The string service. </param>
        /// <param name="tileModelFactory">             The tile model factory. </param>
        /// <param name="userManager">                  The user manager. </param>
        public TvGuideService(IAppDataContainer<BelberelSdkAppData> appDataContainer, IAssetsFilterService assetsFilterService, IConfigurationContainer<BelberelSdkConfiguration> configurationContainer, IDayFormatService dayFormatService, IEpgTileApiConnector epgTileApiConnector, IMapper mapper, IPermissionService permissionService, IPlayerManagerServiceXf playerManagerService, INetworkPvrRecordingsManager networkPvrRecordingsManager, IStringsService stringService, ITileModelFactory tileModelFactory, IUserManager userManager)
        {
            // Dependencies are stored as passed in; none is checked for null here.
            this.appDataContainer = appDataContainer;
            this.assetsFilterService = assetsFilterService;
            this.configurationContainer = configurationContainer;
            this.dayFormatService = dayFormatService;
            this.epgTileApiConnector = epgTileApiConnector;
            this.mapper = mapper;
            this.playerManagerService = playerManagerService;
            this.permissionService = permissionService;
            this.networkPvrRecordingsManager = networkPvrRecordingsManager;
            this.stringService = stringService;
            this.tileModelFactory = tileModelFactory;
            this.userManager = userManager;

            // Keeps playingAssetCodename in step with the player, so later calls to
            // GetAssetsStatusesAsync mark the tile that matches the new asset as watched.
            playerManagerService.PlayerAssetUpdated.Subscribe(OnPlayerDataUpdated);

            // paused programm icon not updated
            if (playerManagerService.PlayerScopeIsLife)
            {
                // In live scope the current player model is read at once, so the playing tile can
                // be marked watched before any PlayerAssetUpdated notification arrives.
                var player = playerManagerService.Resolve<IPlayerModelUpdater>();
                this.playingAssetCodename = player.Model.AssetDetails.Codename;
            }
        }

        #endregion ctor

        #region public methods

        /// <summary>
        /// On a blank codename or a null or empty list, it returns without touching any flag, so
        /// the previous selection stays as it was.
        /// </summary>
        public void SelectChannelOnList(IEnumerable<TvGuideChannelModel> channels, string channelCodename)
        {
            if (String.IsNullOrWhiteSpace(channelCodename) || channels?.Any() != true)
            {
                return;
            }

            // All is used only to visit every channel; the predicate always returns true, so the
            // walk never stops early and every channel is cleared before one is selected.
            channels.All(c =>
            {
                c.IsSelected = false;
                return true;
            });

            // The codename match is an exact, case-sensitive string comparison; if nothing
            // matches, every channel is left deselected.
            var channel = channels.FirstOrDefault(c => c.ChannelCodename.Equals(channelCodename));
            if (channel != null)
            {
                channel.IsSelected = true;
            }
        }

        /// <summary>   (An Action to be called when the get assets statuses) 
        ///             Gets an asynchronous assets statuses. </summary>
        ///
        /// <param name="assets">   The assets. </param>
        ///
        /// <returns>   The assets statuses asynchronous. </returns>

        public async Task<Dictionary<string, ITileWatchingStatus>> GetAssetsStatusesAsync(IEnumerable<IBaseTileModel> assets)
        {
            // Every tile gets a default status up front, keyed by Id, so each input tile has an
            // entry even when no permission or recording data is found for it; Ids must be unique
            // because ToDictionary throws on a duplicate key.
            var result = assets.ToDictionary(a => a.Id, a => (ITileWatchingStatus)new TileWatchingStatus());

            if (assets?.Any() != true)
            {
                return result;
            }

            Dictionary<int, GetRecordingsResponse.RecordingResult> recordingStatuses = null;

            // Permissions are fetched in one batch for all tiles rather than per tile.
            var permissionResponse = await this.permissionService.CheckUserPermissionAsync(assets.OfType<IBaseTileModel>().ToList()).ConfigureAwait(false);

            // Recordings are asked for only for a logged-in user with network PVR enabled;
            // otherwise recordingStatuses stays null and IsRecorded and IsScheduled keep their
            // defaults.
            if (this.userManager.IsLoggedIn && this.configurationContainer.Configuration.IsNetworkPvrEnabled)
            {
                recordingStatuses = await this.networkPvrRecordingsManager.GetRecordingsDataAsync(assets.Select(a => a.OriginEntityId).ToList(), false);
            }

            foreach (var item in assets)
            {
                // Permissions are matched by Codename, while results are keyed by Id; when no
                // entry matches, the ?? fallbacks below decide every flag.
                var permissions = permissionResponse.FirstOrDefault(c => c.Key == item.Codename).Value;

                if (result.TryGetValue(item.Id, out var tileWatchingStatus))
                {
                    tileWatchingStatus.CanPlay = permissions?.CanPlay ?? false;
                    // IsWatched is true only when some asset is playing and its codename equals
                    // this tile's codename.
                    tileWatchingStatus.IsWatched = !string.IsNullOrWhiteSpace(playingAssetCodename) && item.Codename == playingAssetCodename ? true : false;
                    tileWatchingStatus.IsBlackouted = permissions?.IsBlackouted ?? false;
                    // Without permission data the play section is treated as visible (true), while
                    // every other permission flag falls back to false.
                    tileWatchingStatus.IsPlaySectionVisible = permissions?.IsPlayAvailable ?? true;
                    tileWatchingStatus.HasPlayableStream = permissions?.HasPlayableStream ?? false;
                    tileWatchingStatus.IsAllowedInPackage = permissions?.IsAllowedInPackage ?? false;
                    tileWatchingStatus.IsAllowedInRegion = permissions?.IsAllowedInRegion ?? false;

                    if (item is ITileFreeAccessMode freeModeAsset)
                    {
                        tileWatchingStatus.IsFreeAccess = freeModeAsset.IsFreeAccess;
                    }                    

                    // Finished maps to recorded and Pending to scheduled; any other status leaves
                    // both flags false.
                    if (recordingStatuses != null && recordingStatuses.TryGetValue(item.OriginEntityId, out var recordingStatus))
                    {
                        tileWatchingStatus.IsRecorded = recordingStatus.Status == RecordingStatus.Finished;
                        tileWatchingStatus.IsScheduled = recordingStatus.Status == RecordingStatus.Pending;
                    }
                }
            }

            return result;
        }

        public async Task<List<TvGuideChannelModel>> GetChannelsAsync(bool forceChannelReload, bool forceOrderByFavourites = false)
        {
            // Only one caller at a time can load and order channels; the matching Release sits in
            // finally, so it also runs on the early empty return and on exceptions.
            await semaphore.WaitAsync();

            try
            {
                // Favourites go first when the stored display option is All or the caller forces
                // it.
                var isOrderByFavorites = (appDataContainer.Data.Favorites?.DisplayOption == ChannelListFavoritesDisplayOption.All) || forceOrderByFavourites;
                var channels = await epgTileApiConnector.GetChannelsAsync<ChannelDataModel>(false, null, forceChannelReload).ConfigureAwait(false);
                               

                if (channels == null)
                {
                    return new List<TvGuideChannelModel>();
                }

                // Each channel is copied into a fresh guide model, with ProductCodenames copied to
                // a new list.
                var allChannels = channels.Select(c => new TvGuideChannelModel
                {
                    ChannelCodename = c.Codename,
                    ChannelName = c.Title,
                    ChannelIcon = c.ChannelIcon,
                    OriginEntityId = c.OriginEntityId,
                    HasPlayableStream = c.HasPlayableStream,
                    HideInEpg = c.HideInEpg,
                    ProductCodenames = c.ProductCodenames.ToList()
                }).ToList();
                var allChannelsCodenames = allChannels.Select(c => c.ChannelCodename).ToList();

                // Only favourites with content type "chn" count, sorted by their position in the
                // full channel list; the query is lazy and is re-run each time it is enumerated
                // below.
                var favoriteChannels = appDataContainer.Data.Favorites?.Favorites
                    .Where(f => f.ContentType == "chn")
                    .OrderBy(c => allChannelsCodenames.IndexOf(c.Codename))
                    .Select(c => c.Codename);

                List<TvGuideChannelModel> result = null;
                // Example: channels [A, B, C, D] and favourites [C, A] sort to [A, C]; the result
                // is [A, C, B, D], with A and C flagged IsFavourite.
                if (isOrderByFavorites && favoriteChannels != null && favoriteChannels.Any())
                {
                    result = new List<TvGuideChannelModel>();

                    // order by favorites first time
                    foreach (var codename in favoriteChannels)
                    {
                        // A favourite whose channel is no longer in the list (IndexOf gives -1, so
                        // it sorts first) is skipped here.
                        var favChannel = allChannels.FirstOrDefault(c => c.ChannelCodename == codename);
                        if (favChannel != null)
                        {
                            favChannel.IsFavourite = true;
                            result.Add(favChannel);
                        }
                    }

                    // Non-favourites keep their original order; Contains re-runs the lazy
                    // favourites query for each channel.
                    var others = allChannels.Where(c => !favoriteChannels.Contains(c.ChannelCodename));
                    result.AddRange(others);
                }
                else
                {
                    // In this branch IsFavourite is never set, even on favourite channels.
                    result = allChannels;
                }

                return result;
            }
            finally
            {
                semaphore.Release();
            }
        }

        public async Task<List<AvailableDayModel>> GetAvailableDaysAsync(int timeShiftHours = 0)
        {
            // One model is returned per calendar day from From to To, both inclusive.
            var availableDays = await epgTileApiConnector.GetAvailableDaysAsync().ConfigureAwait(false);

            if (availableDays == null)
            {
                return new List<AvailableDayModel>();
            }

            var firstAvailableDate = availableDays.From.Date;
            // Example: From on the 3rd at 10:00 and To on the 5th at 02:00 give (6th − 3rd) = 3
            // days: the 3rd, 4th and 5th.
            var daysCount = (availableDays.To.Date.AddDays(1) - availableDays.From.Date).Days;

            return Enumerable.Range(0, daysCount).Select(d => new AvailableDayModel
            {
                Date = firstAvailableDate.Date.AddDays(d)
            }).ToList();
        }

        /// <summary>
        /// Looks up the channel by exact codename in the connector's channel list and maps it to T;
        /// it returns default(T) when no channel matches.
        /// </summary>
        public async Task<T> GetSelectedChannelDataAsync<T>(string channelCodename) where T : ISelectedChannelModel
        {
            var channel = (await epgTileApiConnector.GetChannelsAsync<ChannelDataModel>(false)
                .ConfigureAwait(false))
                .FirstOrDefault(c => c.Codename == channelCodename);

            if (channel == null)
            {
                return default(T);
            }

            return mapper.Map<ChannelDataModel, T>(channel, true);
        }

        public async Task<List<ITvGuideTileModel>> GetAssetsForChannelAsync(string channelCodename, DateTimeOffset day, string layoutKind)
        {
            var result = new List<ITvGuideTileModel>();
            // With a null or empty codename, an empty list is returned without calling the
            // connector.
            if (!String.IsNullOrEmpty(channelCodename))
            {
                // The guide day is shifted by five hours, so the window runs from 05:00 on the
                // given date to 05:00 the next day (0+5 to 24+5 hours), the same five hours that
                // GetCurrentDay uses.
                var timeShift = TimeSpan.FromHours(5);
                var start = TimeSpan.FromHours(0).Add(timeShift);
                var end = TimeSpan.FromHours(24).Add(timeShift);

                var availableAssets = await epgTileApiConnector.GetProgramsByChannelsAsync(day.Date, start, end, new[] { channelCodename }).ConfigureAwait(false);
                // Programs come back grouped per channel and are flattened before checking for
                // any.
                if (availableAssets.SelectMany(a => a).Any())
                {
                    var programs = availableAssets.SelectMany(a => a).Select(a => new TileIdTypePair(a.Id, a.Type, layoutKind)).ToList();
                    var programsModels = (await tileModelFactory.CreateTileModelsAsync(programs))
                        .Select(a =>
                        {
                            var model = a as ITvGuideTileModel;
                            if (model != null)
                            {
                                model.CellType = TvGuideCellType.Asset;
                            }

                            // The progress type is derived from the program's start and stop times
                            // by EpgUtil.
                            if (a is ITileProgress progressAsset)
                            {
                                progressAsset.AssetType = EpgUtil.GetAssetStatus(model.Start, model.Stop);
                            }

                            return model;
                        });
                    // The Select is lazy; AddRange runs it once, which is when CellType and
                    // AssetType are set.
                    result.AddRange(programsModels);
                }
            }

            return result;
        }

        public async Task<List<ITvGuideTileModel>> GetAssetsForHourAsync(HourMinuteModel selectedHour, DateTimeOffset day, IEnumerable<string> channelsCodenames, string layoutKind)
        {
            var result = new List<ITvGuideTileModel>();

            // The window runs from the selected hour to one hour later for all given channels; the
            // filter service then narrows the result for that day and hour.
            var availableAssets = await epgTileApiConnector.GetProgramsByChannelsAsync(day.Date, selectedHour.ToTimeSpan(), selectedHour.ToTimeSpan().Add(TimeSpan.FromHours(1)), channelsCodenames).ConfigureAwait(false);
            var filteredAssets = assetsFilterService.FilterHourAssets(availableAssets, day, selectedHour);

            if (filteredAssets != null && filteredAssets.Any())
            {
                var programs = filteredAssets.Select(a => new TileIdTypePair(a, layoutKind));
                var assets = (await tileModelFactory.CreateTileModelsAsync(programs).ConfigureAwait(false)).OfType<ITvGuideTileModel>().ToList();
                // Favourites are ordered by the first position of their channel among the returned
                // tiles, not by the full channel list.
                var allChannelCodenames = assets.Select(c => c.ChannelCodename).ToList();

                var favoriteChannels = appDataContainer.Data.Favorites?.Favorites
                    .Where(f => f.ContentType == "chn")
                    .OrderBy(f => allChannelCodenames.IndexOf(f.Codename))
                    .Select(f => f.Codename).ToList();

                // Example: tiles on channels [X, Y, Z] with favourites [Z] give the Z tiles first,
                // then the X and Y tiles in their original order.
                if (favoriteChannels != null && favoriteChannels.Any() && assets != null && assets.Any())
                {
                    foreach (var channelCodename in favoriteChannels)
                    {
                        var assetsForChannel = assets.Where(c => c.ChannelCodename.Equals(channelCodename));
                        if (assetsForChannel != null && assetsForChannel.Any())
                        {
                            // AddRange materialises the lazy Where before RemoveAll changes the
                            // list; in the reverse order the query would find nothing left to add.
                            result.AddRange(assetsForChannel);
                            // Removing the favourite tiles leaves only non-favourite tiles for the
                            // final AddRange, so no tile appears twice.
                            assets.RemoveAll(c => c.ChannelCodename.Equals(channelCodename));
                        }
                    }
                }

                // add remaining not favorite channels
                result.AddRange(assets);
            }

            return result;
        }

        /// <summary>
        /// Picks the day treated as current: a day already flagged IsCurrent wins at once, a day
        /// matching five hours ago overrides today's date, and today's date is taken only when
        /// nothing was chosen before it. The chosen day gets IsCurrent set, other days' flags are
        /// not cleared, and null is returned when nothing matches.
        /// </summary>
        public AvailableDayModel GetCurrentDay(IEnumerable<AvailableDayModel> days)
        {
            AvailableDayModel currentDay = null;
            var now = DateTimeOffset.Now;

            var current = now.Date;
            // Example: at 02:00 on the 10th, previous is the 9th, so the 9th is chosen even though
            // the 10th is also in the list; at 14:00 both dates are the 10th.
            var previous = now.AddHours(-5).Date;

            foreach (var day in days)
            {
                if (day.IsCurrent)
                {
                    currentDay = day;
                    break;
                }
                else if (day.Date == current && currentDay == null)
                {
                    // for date usually from midnight till
                    currentDay = day;
                }
                else if (day.Date == previous)
                {
                    // for all early in the morning - still yesterday
                    currentDay = day;
                }
            }

            if (currentDay != null)
            {
                currentDay.IsCurrent = true;
            }

            return currentDay;
        }

        public string FormatEmptyListMessage(string activeDate)
        {
            // The date text is passed as the formattedDate value for the string key.
            return this.stringService.Format("sdk.programListEmptyAlert", new { formattedDate = activeDate });
        }

        /// <summary>
        /// True only when the first day flagged IsCurrent has today's local calendar date; this
        /// ignores the five-hour rule, so at 02:00 it is false if GetCurrentDay chose yesterday.
        /// </summary>
        public bool CheckIsTodaySelected(IEnumerable<AvailableDayModel> days)
        {
            bool result = false;
            var now = DateTime.Now.Date;

            var currentDay = days.FirstOrDefault(d => d.IsCurrent);
            if (currentDay != null)
            {
                // Comparing year, month and day ignores any time part of the stored date.
                result = currentDay.Date.Year == now.Date.Year && currentDay.Date.Month == now.Date.Month && currentDay.Date.Day == now.Date.Day;
            }

            return result;
        }

        /// <summary>
        /// A null list leaves everything unchanged; otherwise each tile's button type is computed
        /// from the tile and the current login state.
        /// </summary>
        public void UpdatePlayButtonIcons(IEnumerable<ITvGuideTileModel> assets)
        {
            if (assets == null)
            {
                return;
            }

            foreach (var asset in assets)
            {
                asset.PlayButtonType = EpgUtil.CalculatePlayButtonType(asset, this.userManager.IsLoggedIn);
            }
        }

        /// <summary>
        /// Copies the statuses built by GetAssetsStatusesAsync onto the tiles by Id; a tile with no
        /// entry gets every flag set to false, including IsPlaySectionVisible.
        /// </summary>
        public void UpdateAssetsStatuses(IEnumerable<ITvGuideTileModel> assets, Dictionary<string, ITileWatchingStatus> statuses)
        {
            foreach (var asset in assets)
            {
                statuses.TryGetValue(asset.Id, out var statusData);
                asset.CanPlay = statusData?.CanPlay ?? false;
                asset.IsWatched = statusData?.IsWatched ?? false;
                asset.HasPlayableStream = statusData?.HasPlayableStream ?? false;
                asset.IsPlaySectionVisible = statusData?.IsPlaySectionVisible ?? false;
                asset.IsAllowedInPackage = statusData?.IsAllowedInPackage ?? false;
                asset.IsAllowedInRegion = statusData?.IsAllowedInRegion ?? false;
                asset.IsRecorded = statusData?.IsRecorded ?? false;
                asset.IsScheduled = statusData?.IsScheduled ?? false;
            }
        }

        /// <summary>
        /// Play is shown only when no tile is watched, at least one current tile can play, and the
        /// date equals today's local date.
        /// </summary>
        public bool CheckIsPlayVisible(IEnumerable<ITvGuideTileModel> assets, DateTime date)
        {
            var isNotWatched = assets.Any(p => p.IsWatched) == false;
            var isCurrentAvailable = assets.Any(p => p.IsCurrent && p.CanPlay);
            // The comparison is against midnight of today, so a date with a non-zero time part is
            // never treated as today.
            var isTodayVisible = date == DateTimeOffset.Now.Date;

            return isNotWatched && isCurrentAvailable && isTodayVisible;
        }

        #endregion public methods

        #region private methods

        void OnPlayerDataUpdated(IPlayAssetModel playAssetModel)
        {
            // A null model clears the codename, so no tile is marked watched afterwards.
            this.playingAssetCodename = playAssetModel?.Codename;
        }

        #endregion private methods

        #region Dispose

        /// <summary>   Releases the resources used by this object. </summary>

        public void Dispose()
        {
            this.Dispose(true);
            // Finalization is suppressed because all cleanup has already run through
            // Dispose(true).
            GC.SuppressFinalize(this);
        }

        /// <summary>   Releases the unmanaged resources used by this object
        ///             and optionally releases the managed resources. </summary>
        ///
        /// <param name="disposing">    true to release both managed and unmanaged resources; false to
        ///                             release only unmanaged resources. </param>

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops; after disposal, the semaphore's
            // WaitAsync in GetChannelsAsync throws ObjectDisposedException.
            if (!this.disposed)
            {
                if (disposing)
                {
                    // The semaphore is managed, so it is disposed only on the disposing path.
                    this.semaphore.Dispose();
                }
                this.disposed = true;
            }
        }
        #endregion
    }
}
