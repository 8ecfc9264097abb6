// Stand-in for the backend's Dordenor.Belberel.Tiles.Messages contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Belberel.Tiles.Messages
{
    public class ClearHistoryResponse
    {
    }

    public class ClearUserHistoryArgs
    {
    }

    public class GetRecommendationTilesArgs
    {
    }

    public class GetRecommendationTilesResponse
    {
    }

    public class GetUserHistoryArgs
    {
    }

    public class GetUserHistoryResponse
    {
    }

    public class SearchArgs
    {
    }

    public class SearchResponse
    {
    }

    public class SortInfo
    {
    }

    public class GetTileByIdArgs
    {
        public string PlatformCodename { get; set; }
    }

    public class GetTileResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class GetTilesArgs
    {
        public List<string> TilesIds { get; set; }
    }

    public class GetTilesByOriginEntityIdArgs
    {
    }

    public class GetTilesResponse : Dordenor.Common.ServiceResponse
    {
        public List<Denormalization.BaseTile> Tiles { get; set; }
    }

    public class GetCategoriesArgs
    {
        public List<string> TileTypes { get; set; }

        public List<string> OrCollectionCodenames { get; set; }

        public List<string> CategoryTypes { get; set; }

        public List<string> AndCategoryCodenames { get; set; }

        public string ProductCodename { get; set; }

        public Dordenor.Video.Contracts.Messages.ProductType? ProductType { get; set; }

        public string UserToken { get; set; }

        public bool IsPurchased { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetCategoriesResponse : Dordenor.Common.ServiceResponse
    {
        public List<Denormalization.TileCategory> Categories { get; set; }
    }
}
