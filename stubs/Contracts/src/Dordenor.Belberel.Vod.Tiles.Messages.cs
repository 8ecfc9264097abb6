// Stand-in for the backend's Dordenor.Belberel.Vod.Tiles.Messages contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Belberel.Vod.Tiles.Messages
{
    public class FilterVodTilesArgs
    {
        public List<string> AndCategoryCodenames { get; set; }

        public List<string> OrCategoryCodenames { get; set; }

        public List<string> OrCollectionCodenames { get; set; }

        public bool IsPurchased { get; set; }

        public int Page { get; set; }

        public int Limit { get; set; }

        public Dordenor.Video.Contracts.Messages.ProductType? ProductType { get; set; }

        public List<Dordenor.Belberel.Tiles.Messages.SortInfo> Sort { get; set; }

        public string ProductCodename { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetVodTilesResponse : Dordenor.Common.ServiceResponse
    {
        public List<Dordenor.Belberel.Tiles.Denormalization.BaseTile> Tiles { get; set; }
    }
}
