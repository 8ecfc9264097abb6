// Stand-in for the backend's Dordenor.Belberel.Vod.Tiles.Contracts contracts: the VOD tile with the members the SDKs use.
using System;
using System.Collections.Generic;
using Dordenor.Belberel.Tiles.Denormalization;

namespace Dordenor.Belberel.Vod.Tiles.Contracts
{
    public class VodTile : BaseTile
    {
        public string OrginalTitle { get; set; }

        public string Description { get; set; }

        public int? DurationSeconds { get; set; }

        public DateTimeOffset PublishDate { get; set; }

        public int? Year { get; set; }

        public List<TileCategory> Categories { get; set; }

        public int? AgeRating { get; set; }

        public bool IsAdultContent { get; set; }

        public bool HasPlayableStream { get; set; }

        public List<TileImage> Images { get; set; }

        public List<TilePerson> People { get; set; }

        public List<TilePublicationPeriod> Publication { get; set; }

        public List<TilePurchaseOption> PurchaseOptions { get; set; }

        public List<string> ProductCodenames { get; set; }

        public bool IsRegionRestrictionEnabled { get; set; }

        public List<TileRegionRestriction> RegionRestrictions { get; set; }
    }
}
