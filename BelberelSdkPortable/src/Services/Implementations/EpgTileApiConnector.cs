/*
 * Wraps an EPG tile API client with a cache: it answers questions about available days, channels,
 * schedules, catch-up and now-on-TV programs, first from cache and otherwise from the API. Each
 * cached read follows one pattern: build a cache key, load, fetch only what is missing through the
 * EPG tile API service, let the response handler run a callback that shapes and stores the result,
 * then return. Channel and program lists hold only ids, types and times; full tiles come from the
 * tiles connector, which the public getters call afterwards and cast to the requested model type.
 * One static semaphore guards the load-fetch-store sequences, and timeouts and counts come from
 * EPG settings parsed once in the constructor.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.DataModels;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Sdk.Portable.Services;
using Dordenor.Sdk.Portable.Tiles;
using Dordenor.Video.Epg.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.DataModels;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    /// <summary>
    /// Results are cast with "as" to the caller's generic model type, so tiles of another type are
    /// dropped rather than failing.
    /// </summary>
    public class EpgTileApiConnector : IEpgTileApiConnector
    {
        /// <summary>
        /// Static, so one lock is shared by every instance; a SemaphoreSlim is not reentrant, so
        /// code holding it must not call another method here that also waits on it.
        /// </summary>
        private static SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Source of available days, channel lists, program schedules and now-on-TV data when the
        /// cache lacks them.
        /// </summary>
        private readonly IEpgTileApiService epgTileApiService;
        private readonly ICacheProvider cacheProvider;
        /// <summary>
        /// Receives each API response with a callback; results are built and cached only inside
        /// that callback, so when it does not run, the method returns its value from before the
        /// call.
        /// </summary>
        private readonly IResponseHandler responseHandler;
        /// <summary>
        /// Turns id and type pairs into full tile models, both from its own cache and by loading.
        /// </summary>
        private readonly ITilesApiConnector tileApiConnector;
        /// <summary>
        /// Lazy, so the parallel task service is resolved only when program lists are first written
        /// to cache.
        /// </summary>
        private readonly Lazy<IParallelTaskService> parallelTaskService;
        private readonly BelberelSdkConfiguration configuration;
        /// <summary>
        /// Parsed once here, so changes to EPG settings after construction do not reach this
        /// instance.
        /// </summary>
        private readonly EpgSettings epgSettings;

        public EpgTileApiConnector(IEpgTileApiService epgTileApiService,
            ICacheProvider cacheProvider,
            IResponseHandler responseHandler,
            ITilesApiConnector tileApiConnector,
            Lazy<IParallelTaskService> parallelTaskService,
            IEpgSettingsParserService epgSettingsParserService,
            IConfigurationContainer<BelberelSdkConfiguration> configurationContainer)
        {
            this.epgTileApiService = epgTileApiService;
            this.cacheProvider = cacheProvider;
            this.responseHandler = responseHandler;
            this.tileApiConnector = tileApiConnector;
            this.parallelTaskService = parallelTaskService;
            // Parsing happens in the constructor, which therefore needs the parser service to be
            // ready at construction time.
            this.epgSettings = epgSettingsParserService.ParseSettings();
            this.configuration = configurationContainer.Configuration;
        }

        /// <summary>
        /// Passing null or no codenames asks for the days of all channels and is cached under its
        /// own key.
        /// </summary>
        public async Task<AvailableDaysDataModel> GetAvailableDaysAsync(IEnumerable<string> channelsCodenames)
        {
            // The key joins the codenames in the order given, so ["a","b"] gives
            // "availableDaysa,b" and ["b","a"] is a separate entry; null gives plain
            // "availableDays".
            var cacheKey = "availableDays" + String.Join(",", channelsCodenames ?? Enumerable.Empty<string>());

            await semaphore.WaitAsync();
            try
            {
                var cachedDays = await cacheProvider.LoadAsync<EpgCacheObject, AvailableDaysDataModel>(cacheKey);

                // The API is called only on a cache miss; the "is var" pattern always matches and
                // only names the awaited response for the callback.
                if (cachedDays == null
                    && (await epgTileApiService.GetAvailableDaysAsync(new GetTilesAvailableDaysArgs
                    {
                        OrChannelCodenames = channelsCodenames?.ToArray()
                    }).ConfigureAwait(false)) is var response)
                {
                    await responseHandler.HandleAsync(response, async () =>
                    {
                        cachedDays = new AvailableDaysDataModel
                        {
                            From = response.ApiResponse.From,
                            To = response.ApiResponse.To
                        };
                        // The model is stored only from inside the handler callback, so a response
                        // that never invokes it leaves nothing cached and returns null.
                        await cacheProvider.StoreAsync<EpgCacheObject, AvailableDaysDataModel>(new KeyValuePair<string, AvailableDaysDataModel>(cacheKey, cachedDays), epgSettings.AvailableDaysCacheTimeout);
                    });
                }

                return cachedDays;
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// The cast picks the enumerable overload instead of any other with one parameter.
        /// </summary>
        public Task<AvailableDaysDataModel> GetAvailableDaysAsync()
            => GetAvailableDaysAsync((IEnumerable<string>)null);

        public async Task<IEnumerable<TProgramDataModel>> GetProgramsAsync<TProgramDataModel>(IEnumerable<TileIdTypePair> programsInfo)
            where TProgramDataModel : ProgramDataModel
        {
            // Covers both null and empty input, and skips the tile connector.
            if (programsInfo?.Any() != true)
            {
                return Enumerable.Empty<TProgramDataModel>();
            }
            
            var tiles = await tileApiConnector.GetTilesAsync(programsInfo).ConfigureAwait(false);
            
            // The "as" cast together with the null filter drops tiles that are not
            // TProgramDataModel; the result is deferred and is evaluated again on every
            // enumeration.
            return tiles.Select(t => t as TProgramDataModel)
                .Where(t => t != null);
        }

        /// <summary>
        /// Turns each base tile into its id and type pair and passes on to the pair overload.
        /// </summary>
        public Task<IEnumerable<TProgramDataModel>> GetProgramsAsync<TProgramDataModel>(IEnumerable<BaseTileDataModel> programsInfo)
            where TProgramDataModel : ProgramDataModel
            => GetProgramsAsync<TProgramDataModel>(programsInfo.Select(a => new TileIdTypePair(a)));

        /// <summary>
        /// Returns, per channel, up to FutureAuditionsCount programs that begin at or after the
        /// current time of day, or are still running, loading tiles only when the tile cache cannot
        /// fill that count.
        /// </summary>
        public async Task<ILookup<string, TProgramDataModel>> GetNextProgramsForChannelsAsync<TProgramDataModel>(IEnumerable<string> channelsCodenames)
            where TProgramDataModel : ProgramDataModel
        {
            if (channelsCodenames?.Any() != true)
            {
                // An empty lookup with no keys; the key selector is never called.
                return Enumerable.Empty<TProgramDataModel>().ToLookup(x => (string)null);
            }

            var now = DateTimeOffset.Now;
            // Uses the overload with a start time, so programs that ended before now are dropped
            // and the window runs to 24 hours plus DefaultTimeShift.
            var cachedPrograms = await GetProgramsByChannelsAsync(now.Date, now.TimeOfDay, channelsCodenames);

            // Example: with FutureAuditionsCount 3 and FutureAuditionsBuffer 2, the first five
            // programs of each channel are looked up in the tile cache, so a few cache gaps can
            // still leave three usable programs.
            var bufferedPrograms = cachedPrograms
                .Select(g => g
                    .Take(epgSettings.FutureAuditionsCount + epgSettings.FutureAuditionsBuffer))
                .SelectMany(g => g);

            // Only the first FutureAuditionsCount programs of each channel count as required when
            // checking the cache.
            var requiredPrograms = cachedPrograms
                .Select(g => new { Programs = g.Take(epgSettings.FutureAuditionsCount) })
                .SelectMany(g => g.Programs);

            // Reads the tile cache only, so this step itself never fetches over the network.
            var programsInfo = await tileApiConnector.GetTilesFromCacheAsync(bufferedPrograms
            .Select(a => new TileIdTypePair
            {
                Id = a.Id,
                Type = a.Type
            })).ConfigureAwait(false);

            var programs = programsInfo.Select(t => t as TProgramDataModel)
                .Where(t => t != null)
                .Distinct();

            // A channel needs loading only when one of its required programs is missing from the
            // cached tiles; comparison is by the tile equality comparer, not by reference.
            var requiredChannels = requiredPrograms
                .Except(programs, new TileEqualityComparer<BaseProgramDataModel>())
                .Select(a => a.ChannelCodename)
                .Distinct();

            // For those channels the whole buffered set that is not cached is loaded, so a channel
            // that falls short is filled from its buffer in a single request.
            var missingPrograms = bufferedPrograms
                .Where(a => requiredChannels.Contains(a.ChannelCodename))
                .Except(programs, new TileEqualityComparer<BaseProgramDataModel>());

            var loadedPrograms = await GetProgramsAsync<TProgramDataModel>(missingPrograms);

            // Merges cached and loaded tiles, sorts by start time, groups by channel, and cuts
            // each channel back to FutureAuditionsCount before building the lookup.
            return loadedPrograms
                .Union(programs)
                .OrderBy(p => p.Start)
                .GroupBy(g => g.ChannelCodename)
                .Select(g => g.Take(epgSettings.FutureAuditionsCount))
                .SelectMany(t => t)
                .ToLookup(t => t.ChannelCodename);
        }

        /// <summary>
        /// Leaves the stream filter off, so channels with and without a playable stream are both
        /// returned.
        /// </summary>
        public Task<IEnumerable<TChannelDataModel>> GetChannelsAsync<TChannelDataModel>(bool includeHiddenInEpg)
            where TChannelDataModel : ChannelDataModel
            => GetChannelsAsync<TChannelDataModel>(includeHiddenInEpg, null);

        public Task<IEnumerable<TChannelDataModel>> GetChannelsAsync<TChannelDataModel>(bool includeHiddenInEpg, bool? hasPlayableStream)
            where TChannelDataModel : ChannelDataModel
            => GetChannelsAsync<TChannelDataModel>(includeHiddenInEpg, hasPlayableStream, false);

        /// <summary>
        /// Loads the channel id list from cache or API, resolves full channel tiles, then filters
        /// and sorts on the client.
        /// </summary>
        public async Task<IEnumerable<TChannelDataModel>> GetChannelsAsync<TChannelDataModel>(bool includeHiddenInEpg, bool? hasPlayableStream, bool forceReload)
            where TChannelDataModel : ChannelDataModel
        {
            var tiles = await GetBaseChannelsData(hasPlayableStream, forceReload);

            // Null comes back when there was no cache entry and the API result was not applied;
            // callers get an empty list instead.
            if (tiles == null)
            {
                return new List<TChannelDataModel>();
            }

            var channelInfo = tiles.Select(c => new TileIdTypePair
            {
                Id = c.Id,
                Type = c.Type
            });

            var channels = await tileApiConnector.GetTilesAsync(channelInfo)
                .ConfigureAwait(false);

            // With no stream filter only null casts are dropped; otherwise the channel's
            // HasPlayableStream must equal the requested value.
            Func<TChannelDataModel, bool> filterHasPlayableStream;
            if (hasPlayableStream == null)
            {
                filterHasPlayableStream = t => t != null;
            }
            else
            {
                filterHasPlayableStream = t => t != null && t.HasPlayableStream == hasPlayableStream.Value;
            }

            var targetChannels = channels.Select(t => t as TChannelDataModel)
                .Where(filterHasPlayableStream);

            // Hidden channels are always part of the cached base list, so one cache entry serves
            // both values of this flag and hiding is done here.
            if (!includeHiddenInEpg)
            {
                targetChannels = targetChannels
                    .Where(t => !t.HideInEpg);
            }
            
            // The list is materialised first, and ordering by OrderNumber is applied lazily over
            // it.
            return targetChannels.ToList()
                .OrderBy(t => t.OrderNumber);
        }

        /// <summary>
        /// Returns the id, type, codename and origin id of channels sorted by number, cached per
        /// stream filter and per one-channel mode.
        /// </summary>
        public async Task<IEnumerable<BaseChannelDataModel>> GetBaseChannelsData(bool? hasPlayableStream, bool forceReload)
        {
            // Example keys: "hasPlayableStream=all" for null, "hasPlayableStream=True" for true,
            // since bool.ToString gives "True" or "False".
            string cacheKey = $"hasPlayableStream={(!hasPlayableStream.HasValue ? "all" : hasPlayableStream.Value.ToString())}";
            string collectionCodename = null;

            // In one-channel mode both the request and the cache key are narrowed to a single
            // collection codename.
            if (configuration.IsOneChannelModeEnabled)
            {
                collectionCodename = "highlighted-channels";
                cacheKey += $"_{collectionCodename}";
            }

            await semaphore.WaitAsync();
            try
            {
                var cacheData = await cacheProvider.LoadAsync<EpgCacheObject, FilteredChannelsDataModel>(cacheKey);

                var cachedChannels = cacheData?.Channels;
                // An empty cached list counts as a miss, so an empty answer is fetched again on
                // the next call rather than kept until timeout.
                if (cachedChannels == null //Not found in cache 
                    || !cachedChannels.Any() //Cached channels empty
                    || forceReload) //Cache ignored
                {
                    // On a forced reload the old list is thrown away up front, so if the response
                    // callback does not run the caller gets an empty list instead of stale data.
                    cachedChannels = forceReload ? new List<BaseChannelDataModel>() : cachedChannels;
                    // The old entry is removed while the request runs; awaiting it before the
                    // store prevents the removal from landing after the new entry and wiping it.
                    var removeTask = cacheProvider.RemoveAsync<EpgCacheObject, FilteredChannelsDataModel>(cacheKey);

                    // Hidden channels are always asked for so that the single cached list can
                    // serve callers with and without them.
                    var response = await epgTileApiService.FilterChannelTilesAsync(new FilterChannelTilesArgs
                    {
                        SortDesc = false,
                        SortOrder = ChannelSortOrderType.Number,
                        HasPlayableStream = hasPlayableStream,
                        IncludeHiddenEpgChannels = true,
                        CollectionCodename = collectionCodename
                    }).ConfigureAwait(false);

                    await removeTask;

                    await responseHandler.HandleAsync(response, async () =>
                    {
                        // Tiles of every returned channel group are flattened into one list that
                        // keeps the API's number order.
                        cachedChannels = response.ApiResponse.Channels
                            .SelectMany(c => c.Tiles)
                            .Select(c => new BaseChannelDataModel
                            {
                                Id = c.Id,
                                Type = c.Type,
                                Codename = c.Codename,
                                OriginEntityId = c.OriginEntityId
                            }).ToList();
                        cacheData = new FilteredChannelsDataModel
                        {
                            Channels = cachedChannels
                        };

                        await cacheProvider.StoreAsync<EpgCacheObject, FilteredChannelsDataModel>(
                            new KeyValuePair<string, FilteredChannelsDataModel>(cacheKey, cacheData),
                            epgSettings.ChannelsCacheTimeout);
                    });
                }

                return cachedChannels;
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Returns programs overlapping day+timeFrom to day+timeTo, keyed by channel, loading
        /// per-channel day schedules that are not yet cached.
        /// </summary>
        public async Task<ILookup<string, BaseProgramDataModel>> GetProgramsByChannelsAsync(DateTimeOffset day
        , TimeSpan timeFrom
        , TimeSpan timeTo
        , IEnumerable<string> channelsCodenames)
        {
            if (channelsCodenames?.Any() != true)
            {
                // The empty source means the key selector is never called on null items.
                return Enumerable.Empty<BaseProgramDataModel>().ToLookup(p => p.ChannelCodename);
            }

            var dateKey = day.ToString("yyyyMMdd");
            // One cache entry per channel per calendar day, e.g. "news_20XX0101" for a codename
            // "news" (format yyyyMMdd).
            Func<string, string> getCacheKey = (codename) => $"{codename}_{dateKey}";

            await semaphore.WaitAsync();
            try
            {
                var (cachedPrograms, pendingChannels) = await CheckCachedChannelsAsync(channelsCodenames, getCacheKey);

                // True when pendingChannels is null or has any entries, so the API is called
                // whenever at least one channel is missing from cache.
                if (pendingChannels?.Any() != false)
                {
                    // The request spans two days from midnight so that a timeTo past 24 hours, as
                    // produced by the default time shift, still finds programs in the cached data.
                    var filterProgramTilesArgs = new FilterProgramTilesArgs
                    {
                        From = day.Date,
                        To = day.Date.AddDays(2),
                        OrChannelCodenames = pendingChannels.ToArray()
                    };

                    // Channels already cached are merged with the new ones; the long catch-up
                    // timeout applies to these schedules.
                    cachedPrograms = await FilterProgramTilesToCacheAsync(filterProgramTilesArgs, cachedPrograms, channelsCodenames, getCacheKey, epgSettings.CatchupLongCacheTimeout)
                        .ConfigureAwait(false);

                }

                // Filtering by time window happens on the combined set, so cached and fresh
                // entries are treated the same.
                return CachedProgramsToLookup(day, timeFrom, timeTo, channelsCodenames, cachedPrograms);
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Same flow as GetProgramsByChannelsAsync, but the API caps the number of programs per
        /// channel and the cap is part of the cache key.
        /// </summary>
        public async Task<ILookup<string, BaseProgramDataModel>> GetProgramsByChannelsWithLimitAsync(DateTimeOffset day
        , TimeSpan timeFrom
        , TimeSpan timeTo
        , IEnumerable<string> channelsCodenames
        , int? programsLimit = 12)
        {
            if (channelsCodenames?.Any() != true)
            {
                return Enumerable.Empty<BaseProgramDataModel>().ToLookup(p => p.ChannelCodename);
            }

            var dateKey = day.ToString("yyyyMMdd");
            // Example: limit 12 gives "news_20XX0101_12"; a null limit gives a key ending in "_",
            // separate from the unlimited method's key.
            Func<string, string> getCacheKey = (codename) => $"{codename}_{dateKey}_{programsLimit}";

            await semaphore.WaitAsync();
            try
            {
                var (cachedPrograms, pendingChannels) = await CheckCachedChannelsAsync(channelsCodenames, getCacheKey);

                if (pendingChannels?.Any() != false)
                {
                    var filterProgramTilesArgs = new FilterProgramTilesArgs
                    {
                        From = day.Date,
                        To = day.Date.AddDays(2),
                        OrChannelCodenames = pendingChannels.ToArray(),
                        ProgramsLimit = programsLimit
                    };

                    cachedPrograms = await FilterProgramTilesToCacheAsync(filterProgramTilesArgs, cachedPrograms, channelsCodenames, getCacheKey, epgSettings.CatchupLongCacheTimeout)
                        .ConfigureAwait(false);

                }

                return CachedProgramsToLookup(day, timeFrom, timeTo, channelsCodenames, cachedPrograms);
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Starts at midnight today and ends 24 hours plus DefaultTimeShift later.
        /// </summary>
        public Task<ILookup<string, BaseProgramDataModel>> GetProgramsByChannelsAsync(IEnumerable<string> channelsCodenames)
        {
            var now = DateTimeOffset.Now;
            return GetProgramsByChannelsAsync(now.Date, default(TimeSpan), channelsCodenames);
        }

        public Task<ILookup<string, BaseProgramDataModel>> GetProgramsByChannelsAsync(DateTimeOffset day
        , IEnumerable<string> channelsCodenames)
            => GetProgramsByChannelsAsync(day, default(TimeSpan), channelsCodenames);

        public Task<ILookup<string, BaseProgramDataModel>> GetProgramsByChannelsAsync(DateTimeOffset day
         , TimeSpan timeFrom
         , IEnumerable<string> channelsCodenames)
        {
            // Example: a DefaultTimeShift of 6 hours makes timeTo 30 hours, so the window ends at
            // 06:00 the next morning.
            var timeTo = TimeSpan.FromHours(24).Add(epgSettings.DefaultTimeShift);
            return GetProgramsByChannelsAsync(day, timeFrom, timeTo, channelsCodenames);
        }

        /// <summary>
        /// Asks the API for what is on air per channel, then loads the program tiles and attaches
        /// them, sorted by start, to each channel.
        /// </summary>
        public async Task<IEnumerable<NowOnTvChannelDataModel>> GetNowOnTvTilesAsync()
        {
            IEnumerable<TileIdTypePair> programsInfo = default(IEnumerable<TileIdTypePair>);
            IEnumerable<NowOnTvChannel> channels = default(IEnumerable<NowOnTvChannel>);

            // Only in one-channel mode is the request narrowed to a collection.
            var getTilesArgs = new FilterNowOnTvTilesArgs();

            if (configuration.IsOneChannelModeEnabled)
            {
                getTilesArgs.CollectionCodename = "highlighted-channels";
            }

            // This call does not take the semaphore and reads nothing from this class's cache.
            var response = await epgTileApiService.FilterNowOnTvTilesAsync(getTilesArgs);
            await responseHandler.HandleAsync(response, () =>
            {
                channels = response.ApiResponse.Channels;
                // Channels without programs are skipped; if the response has no channel list,
                // programsInfo stays null.
                programsInfo = response.ApiResponse.Channels
                    ?.Where(c => c.Programs != null)
                    .SelectMany(c => c.Programs)
                    .Select(p => new TileIdTypePair
                    {
                        Id = p.Id,
                        Type = p.Type
                    })
                    .ToList();
            });

            // Null here means either the callback did not run or the response had no channels.
            if (programsInfo == null)
            {
                return new List<NowOnTvChannelDataModel>();
            }

            var programs = (await this.GetProgramsAsync<ProgramDataModel>(programsInfo))
                .GroupBy(p => p.ChannelCodename)
                .ToList();

            // An inner join, so channels whose programs failed to load or did not cast are left
            // out of the result.
            var nowTvChannels = (from channel in channels
                                 join program in programs on channel.Codename equals program.Key
                                 select new NowOnTvChannelDataModel
                                 {
                                     Id = channel.Id,
                                     OriginEntityId = channel.OriginEntityId,
                                     Type = channel.Type,
                                     Codename = channel.Codename,
                                     Programs = program
                                     .OrderBy(p => p.Start)
                                     .ToList()
                                 }).ToList();

            return nowTvChannels;
        }

        /// <summary>
        /// Returns past programs per channel for a day, cached separately from schedules with a
        /// shorter timeout for today.
        /// </summary>
        public async Task<ILookup<string, BaseProgramDataModel>> GetCatchupsByChannelAsync(DateTimeOffset day
            , TimeSpan timeFrom
            , TimeSpan timeTo
            , IEnumerable<string> channelsCodenames
            , bool sortDesc = false
            , ProgramSortOrderType programSortOrderType = ProgramSortOrderType.StartTime
            , int? programsLimit = 12)
        {
            var dateKey = day.ToString("yyyyMMdd");
            // A null limit is written as 0, e.g. "catchup_news_20XX0101_0", so null and 0 share
            // one cache entry.
            Func<string, string> getCacheKey = (codename) => $"catchup_{codename}_{dateKey}_{programsLimit ?? 0}";

            await semaphore.WaitAsync();
            try
            {
                var (cachedPrograms, pendingChannels) = await CheckCachedChannelsAsync(channelsCodenames, getCacheKey);

                if (pendingChannels?.Any() != false)
                {
                    // Today's catch-up list keeps growing as programs end, so it is cached with
                    // the short timeout; other days use the long one.
                    var cacheTimeout = day.Date == DateTimeOffset.Now.Date
                        ? epgSettings.CatchupShortCacheTimeout
                        : epgSettings.CatchupLongCacheTimeout;

                    // For today the request stops at timeTo; for other days it covers the whole
                    // day up to the next midnight.
                    var filterProgramTilesArgs = new FilterProgramTilesArgs
                    {
                        From = day.Date,
                        To = day.Date == DateTimeOffset.Now.Date
                        ? day.Date.Add(timeTo)
                        : day.Date.AddDays(1),
                        OrChannelCodenames = pendingChannels.ToArray(),
                        SortOrder = programSortOrderType,
                        SortDesc = sortDesc,
                        ProgramsLimit = programsLimit == null ? (int?)null : programsLimit + 1 //Add a extra program to identify on UI if this is the last program
                    };

                    // The catch-up variant keeps only programs that have already ended at the time
                    // of the response.
                    cachedPrograms = await FilterCatchupTilesToCacheAsync(filterProgramTilesArgs, cachedPrograms, channelsCodenames, getCacheKey, cacheTimeout)
                        .ConfigureAwait(false);
                }

                return CachedProgramsToLookup(day, timeFrom, timeTo, channelsCodenames, cachedPrograms);
            }
            finally
            {
                semaphore.Release();
            }
        }

        /// <summary>
        /// Keeps programs that overlap the window, meaning start before dateTo and stop after
        /// dateFrom, and groups them by channel.
        /// </summary>
        private ILookup<string, BaseProgramDataModel> CachedProgramsToLookup(DateTimeOffset day
        , TimeSpan timeFrom
        , TimeSpan timeTo
        , IEnumerable<string> channelsCodenames
        , IEnumerable<ProgramsForChannelsDataModel> cachedPrograms)
        {
            // Example: timeFrom 06:00 and timeTo 30:00 select programs overlapping 06:00 of day
            // through 06:00 of the next day.
            var dateTo = day.Date.Add(timeTo);
            var dateFrom = day.Date.Add(timeFrom);

            // Each distinct codename gets its position in the request, so the lookup's groups come
            // out in the caller's channel order.
            var channelsOrder = channelsCodenames
                .Distinct()
                .Select((c, i) => new
                {
                    Codename = c,
                    Index = i
                })
                .ToDictionary(c => c.Codename, c => c.Index);

            // A program whose channel is not in channelsOrder would make the dictionary index
            // throw; the API filters in the callers keep only requested channels.
            var programs = cachedPrograms
                .SelectMany(c => c.Programs)
                .Where(a => a.Start < dateTo && a.Stop > dateFrom)
                .OrderBy(a => channelsOrder[a.ChannelCodename])
                .ToLookup(a => a.ChannelCodename, a => a);
            return programs;
        }

        /// <summary>
        /// Fetches program tiles, keeps only requested channels, merges them into the cached set
        /// and stores each channel under its own key.
        /// </summary>
        private async Task<IEnumerable<ProgramsForChannelsDataModel>> FilterProgramTilesToCacheAsync(FilterProgramTilesArgs args
        , IEnumerable<ProgramsForChannelsDataModel> cachedPrograms
        , IEnumerable<string> channelsCodenames
        , Func<string, string> getCacheKey
        , TimeSpan cacheTimeout)
        {
            var response = await epgTileApiService.FilterProgramTilesAsync(args)
                .ConfigureAwait(false);

            await responseHandler.HandleAsync(response, async () =>
            {
                // The filter uses every requested codename, not only the pending ones, so channels
                // already in cache are stored again if the API returns them.
                var programs = response.ApiResponse.Programs
                    .Where(p => channelsCodenames.Contains(p.Key))
                    .Select(c => new ProgramsForChannelsDataModel
                    {
                        ChannelCodename = c.Key,
                        Programs = c.Value.Select(p => new BaseProgramDataModel
                        {
                            Id = p.Id,
                            Type = p.Type,
                            Codename = p.Codename,
                            Start = p.From,
                            Stop = p.To,
                            ChannelCodename = c.Key,
                            OriginEntityId = p.OriginEntityId
                        }).ToList()
                    });

                // Left deferred; the query above is evaluated again each time the union is
                // enumerated.
                cachedPrograms = cachedPrograms.Union(programs);

                // One key per channel via getCacheKey, all with the same timeout.
                var parallelTask = cacheProvider.StoreAllAsync<EpgCacheObject, ProgramsForChannelsDataModel>(programs
                .Select(a => new KeyValuePair<string, ProgramsForChannelsDataModel>(getCacheKey(a.ChannelCodename), a)), cacheTimeout);
                parallelTaskService.Value.AddTask(parallelTask);

                // Waits for the store and for any other task queued on the shared service before
                // returning, which keeps the semaphore held until caching finishes.
                await parallelTaskService.Value.WaitForAllAsync();
            });

            return cachedPrograms;
        }

        /// <summary>
        /// Same as FilterProgramTilesToCacheAsync, except that programs not yet finished at the
        /// time of the response are dropped before caching.
        /// </summary>
        private async Task<IEnumerable<ProgramsForChannelsDataModel>> FilterCatchupTilesToCacheAsync(FilterProgramTilesArgs args
            , IEnumerable<ProgramsForChannelsDataModel> cachedPrograms
            , IEnumerable<string> channelsCodenames
            , Func<string, string> getCacheKey
            , TimeSpan cacheTimeout)
        {
            var response = await epgTileApiService.FilterProgramTilesAsync(args)
                .ConfigureAwait(false);

            await responseHandler.HandleAsync(response, async () =>
            {
                // Captured once, so every program in this response is judged against the same
                // moment.
                var now = DateTimeOffset.Now;
                var programs = response.ApiResponse.Programs
                    .Where(p => channelsCodenames.Contains(p.Key))
                    .Select(c => new ProgramsForChannelsDataModel
                    {
                        ChannelCodename = c.Key,
                        Programs = c.Value.Select(p => new BaseProgramDataModel
                        {
                            Id = p.Id,
                            Type = p.Type,
                            Codename = p.Codename,
                            Start = p.From,
                            Stop = p.To,
                            ChannelCodename = c.Key,
                            OriginEntityId = p.OriginEntityId
                        })
                        .Where(x => x.Stop <= now)
                        .ToList()
                    });

                cachedPrograms = cachedPrograms.Union(programs);

                var parallelTask = cacheProvider.StoreAllAsync<EpgCacheObject, ProgramsForChannelsDataModel>(programs
                .Select(a => new KeyValuePair<string, ProgramsForChannelsDataModel>(getCacheKey(a.ChannelCodename), a)), cacheTimeout);
                parallelTaskService.Value.AddTask(parallelTask);

                await parallelTaskService.Value.WaitForAllAsync();
            });

            return cachedPrograms;
        }

        /// <summary>
        /// Loads every requested channel's entry in one call and reports which channels have none.
        /// </summary>
        private async Task<(IEnumerable<ProgramsForChannelsDataModel> cachedPrograms, IEnumerable<string> pendingChannels)> CheckCachedChannelsAsync(IEnumerable<string> channelsCodenames, Func<string, string> getCacheKey)
        {
            IEnumerable<ProgramsForChannelsDataModel> cachedPrograms = Enumerable.Empty<ProgramsForChannelsDataModel>();
            IEnumerable<string> pendingChannels = default(IEnumerable<string>);

            // Keys are built with the caller's getCacheKey, so each public method reads only its
            // own family of entries.
            cachedPrograms = await cacheProvider.LoadAllAsync<EpgCacheObject, ProgramsForChannelsDataModel>(channelsCodenames.Select(c => getCacheKey.Invoke(c)));
            // Channels are matched by the ChannelCodename stored in each cached value, not by
            // cache key; duplicate request codenames appear once because Except returns distinct
            // values.
            pendingChannels = channelsCodenames.Except(cachedPrograms.Select(c => c.ChannelCodename));

            return (cachedPrograms, pendingChannels);
        }
    }
}
