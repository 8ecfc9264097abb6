/*
 * Declares EPG data access that returns data models rather than raw API responses: available days,
 * channels, programs, now-on-TV tiles and catch-ups. Channel and program methods are generic, so
 * callers can choose a ChannelDataModel or ProgramDataModel subtype. Per-channel results come back
 * as an ILookup keyed by string and built from channel codenames, so one key can map to several
 * programs or to none.
 */
using Dordenor.Sdk.Abstractions.DataModels;
using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Video.Epg.Messages;
using Belberel.Sdk.Abstractions.DataModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    /// <summary>
    /// Describes a connector between server where the EPG is hosted, generated data model for an application and a connection client
    /// </summary>
    public interface IEpgTileApiConnector
    {
        /// <summary>
        /// One overload is limited to the given channel codenames, and the parameterless overload
        /// applies no channel filter.
        /// </summary>
        Task<AvailableDaysDataModel> GetAvailableDaysAsync(IEnumerable<string> channelsCodenames);
        Task<AvailableDaysDataModel> GetAvailableDaysAsync();
        Task<IEnumerable<TProgramDataModel>> GetProgramsAsync<TProgramDataModel>(IEnumerable<TileIdTypePair> programsInfo)
            where TProgramDataModel : ProgramDataModel;
        Task<IEnumerable<TProgramDataModel>> GetProgramsAsync<TProgramDataModel>(IEnumerable<BaseTileDataModel> programsInfo)
            where TProgramDataModel : ProgramDataModel;
        /// <summary>
        /// The nullable hasPlayableStream lets null stand apart from true and false.
        /// </summary>
        Task<IEnumerable<BaseChannelDataModel>> GetBaseChannelsData(bool? hasPlayableStream, bool forceReload);
        /// <summary>
        /// Each overload adds one parameter to the previous one: hidden-in-EPG inclusion, then the
        /// playable-stream filter, then forced reload.
        /// </summary>
        Task<IEnumerable<TChannelDataModel>> GetChannelsAsync<TChannelDataModel> (bool includeHiddenInEpg)
            where TChannelDataModel : ChannelDataModel;
        Task<IEnumerable<TChannelDataModel>> GetChannelsAsync<TChannelDataModel>(bool includeHiddenInEpg, bool? hasPlayableStream)
            where TChannelDataModel : ChannelDataModel;
        Task<IEnumerable<TChannelDataModel>> GetChannelsAsync<TChannelDataModel>(bool includeHiddenInEpg, bool? hasPlayableStream, bool forceReload)
            where TChannelDataModel : ChannelDataModel;
        Task<ILookup<string, TProgramDataModel>> GetNextProgramsForChannelsAsync<TProgramDataModel>(IEnumerable<string> channelsCodenames)
            where TProgramDataModel : ProgramDataModel;
        /// <summary>
        /// Takes the same day and time window as GetProgramsByChannelsAsync, plus a programsLimit
        /// that defaults to null.
        /// </summary>
        Task<ILookup<string, BaseProgramDataModel>> GetProgramsByChannelsWithLimitAsync(DateTimeOffset day,
            TimeSpan timeFrom,
            TimeSpan timeTo,
            IEnumerable<string> channelsCodenames,
            int? programsLimit = null);

        Task<ILookup<string, BaseProgramDataModel>> GetProgramsByChannelsAsync(DateTimeOffset day,
            TimeSpan timeFrom,
            TimeSpan timeTo,
            IEnumerable<string> channelsCodenames);

        /// <summary>
        /// The shorter overloads drop the time bounds, then the day, until only the channel
        /// codenames remain.
        /// </summary>
        Task<ILookup<string, BaseProgramDataModel>> GetProgramsByChannelsAsync(
            IEnumerable<string> channelsCodenames);

        Task<ILookup<string, BaseProgramDataModel>> GetProgramsByChannelsAsync(
            DateTimeOffset day,
            IEnumerable<string> channelsCodenames);

        Task<ILookup<string, BaseProgramDataModel>> GetProgramsByChannelsAsync(
            DateTimeOffset day,
            TimeSpan timeFrom,
            IEnumerable<string> channelsCodenames);

        /// <summary>
        /// Retrieves Now on TV tiles which contain channel data and - if possible - current program for that channel
        /// </summary>
        /// <returns>Now on TV tiles</returns>
        Task<IEnumerable<NowOnTvChannelDataModel>> GetNowOnTvTilesAsync();

        /// <summary>
        /// sortDesc defaults to false, programSortOrderType to the enum's default value, and
        /// programsLimit to null.
        /// </summary>
        Task<ILookup<string, BaseProgramDataModel>> GetCatchupsByChannelAsync(
            DateTimeOffset day,
            TimeSpan timeFrom,
            TimeSpan timeTo,
            IEnumerable<string> channelsCodenames,
            bool sortDesc = false,
            ProgramSortOrderType programSortOrderType = default(ProgramSortOrderType),
            int? programsLimit = null
        );
    }
}
