// Stand-in for the backend's Dordenor.Belberel.Tiles.Denormalization contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Belberel.Tiles.Denormalization
{
    public class CatchupInfo
    {
    }

    public class TileAnalytics
    {
    }

    public class TileMediaTrack
    {
    }

    public class TilePurchaseOption
    {
        public string PlatformCodename { get; set; }

        public List<string> Products { get; set; }

        public FreeAccessType FreeAccessType { get; set; }
    }

    public class TileQualityLevel
    {
    }

    public class TileRegionRestriction
    {
        public string Codename { get; set; }
    }

    public class BaseTile
    {
        public string Id { get; set; }

        public string Type { get; set; }

        public string Codename { get; set; }

        public int OriginEntityId { get; set; }

        public string Title { get; set; }
    }

    public class TileCategory
    {
        public string Name { get; set; }
    }

    public enum FreeAccessType
    {
        FREE
    }

    public class TileCountry
    {
        public string Name { get; set; }
    }

    public class TileImage
    {
        public string Role { get; set; }

        public string Url { get; set; }
    }

    public class TilePerson
    {
        public int Id { get; set; }

        public string Codename { get; set; }

        public string FullName { get; set; }

        public string RoleCodename { get; set; }

        public string RoleName { get; set; }
    }

    public class TilePublicationPeriod
    {
        public string PlatformCodename { get; set; }

        public DateTimeOffset From { get; set; }

        public DateTimeOffset To { get; set; }
    }

    public class TileToplist
    {
        public string Codename { get; set; }

        public int OrderNumber { get; set; }
    }

    public class TileChannel
    {
        public int Id { get; set; }

        public string Codename { get; set; }

        public string Title { get; set; }

        public bool IsPublished { get; set; }

        public string LogoUrl { get; set; }

        public string LogoColorPrimaryUrl { get; set; }

        public string LogoAndroidTvUrl { get; set; }
    }
}
