// Stand-in for the backend's Dordenor.Video.Epg.Messages contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Video.Epg.Messages
{
    public class FilterChannelTilesArgs
    {
        public bool SortDesc { get; set; }

        public ChannelSortOrderType SortOrder { get; set; }

        public bool? HasPlayableStream { get; set; }

        public bool IncludeHiddenEpgChannels { get; set; }

        public string CollectionCodename { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class FilterChannelTilesResponse : Dordenor.Common.ServiceResponse
    {
        public List<ChannelTilesResult> Channels { get; set; }

        public class ChannelTilesResult
        {
            public List<EpgTileResult> Tiles { get; set; }
        }
    }

    public class FilterNowOnTvTilesArgs
    {
        public string CollectionCodename { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class FilterNowOnTvTilesResponse : Dordenor.Common.ServiceResponse
    {
        public List<NowOnTvChannel> Channels { get; set; }
    }

    public class FilterProgramTilesArgs
    {
        public DateTimeOffset From { get; set; }

        public DateTimeOffset To { get; set; }

        public string[] OrChannelCodenames { get; set; }

        public int? ProgramsLimit { get; set; }

        public ProgramSortOrderType SortOrder { get; set; }

        public bool SortDesc { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class FilterProgramTilesResponse : Dordenor.Common.ServiceResponse
    {
        public Dictionary<string, List<EpgProgramTileResult>> Programs { get; set; }
    }

    public class GetTilesAvailableDaysArgs
    {
        public string[] OrChannelCodenames { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetTilesAvailableDaysResponse : Dordenor.Common.ServiceResponse
    {
        public DateTimeOffset From { get; set; }

        public DateTimeOffset To { get; set; }
    }

    public enum ProgramSortOrderType
    {
        StartTime
    }

    public enum ChannelSortOrderType
    {
        Number
    }

    public class EpgTileResult
    {
        public string Id { get; set; }

        public string Type { get; set; }

        public string Codename { get; set; }

        public int OriginEntityId { get; set; }
    }

    public class EpgProgramTileResult
    {
        public string Id { get; set; }

        public string Type { get; set; }

        public string Codename { get; set; }

        public int OriginEntityId { get; set; }

        public DateTimeOffset From { get; set; }

        public DateTimeOffset To { get; set; }
    }

    public class NowOnTvChannel
    {
        public string Id { get; set; }

        public int OriginEntityId { get; set; }

        public string Type { get; set; }

        public string Codename { get; set; }

        public List<EpgProgramTileResult> Programs { get; set; }
    }

    public class AvailableDay
    {
        public DateTimeOffset From { get; set; }

        public DateTimeOffset To { get; set; }
    }

    public class EpgChannelTile : Dordenor.Belberel.Tiles.Denormalization.BaseTile
    {
        public string OrginalTitle { get; set; }

        public List<Dordenor.Belberel.Tiles.Denormalization.TileImage> Images { get; set; }

        public int OrderNumber { get; set; }

        public bool HasPlayableStream { get; set; }

        public bool HideInEpg { get; set; }

        public IEnumerable<string> ProductCodenames { get; set; }
    }

    public class EpgProgramTile : Dordenor.Belberel.Tiles.Denormalization.BaseTile
    {
        public string OrginalTitle { get; set; }

        public string Description { get; set; }

        public DateTimeOffset Start { get; set; }

        public DateTimeOffset Stop { get; set; }

        public int? Date { get; set; }

        public int? AgeRating { get; set; }

        public bool IsAdultContent { get; set; }

        public bool IsLive { get; set; }

        public bool IsBlackouted { get; set; }

        public bool IsCatchupEnabled { get; set; }

        public bool IsTimeshiftEnabled { get; set; }

        public int? TimeshiftSeconds { get; set; }

        public int DurationSeconds { get; set; }

        public bool IsNPvrEnabled { get; set; }

        public bool HideInEpg { get; set; }

        public DateTimeOffset? CatchupAvailableFrom { get; set; }

        public DateTimeOffset? CatchupAvailableTo { get; set; }

        public Dordenor.Belberel.Tiles.Denormalization.TileChannel TileChannel { get; set; }

        public List<Dordenor.Belberel.Tiles.Denormalization.TileImage> Images { get; set; }

        public List<Dordenor.Belberel.Tiles.Denormalization.TileCategory> Categories { get; set; }

        public List<Dordenor.Belberel.Tiles.Denormalization.TilePerson> People { get; set; }

        public List<Dordenor.Belberel.Tiles.Denormalization.TilePublicationPeriod> Publication { get; set; }

        public List<Dordenor.Belberel.Tiles.Denormalization.TilePurchaseOption> PurchaseOptions { get; set; }

        public bool IsRegionRestrictionEnabled { get; set; }

        public List<Dordenor.Belberel.Tiles.Denormalization.TileRegionRestriction> RegionRestrictions { get; set; }
    }

    public class EpgPrimeTime
    {
        public TimeSpan Time { get; set; }
    }
}
