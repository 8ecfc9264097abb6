// Stand-in for the backend's Dordenor.Belberel.Tiles.Messages contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Belberel.Tiles.Messages
{
    public class ClearHistoryResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class ClearUserHistoryArgs
    {
        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetRecommendationTilesArgs
    {
        public string PlatformCodename { get; set; }
    }

    public class GetRecommendationTilesResponse : Dordenor.Common.ServiceResponse
    {
        public List<string> TilesIds { get; set; }
    }

    public class GetUserHistoryArgs
    {
        public int Page { get; set; }

        public int Limit { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetUserHistoryResponse : Dordenor.Common.ServiceResponse
    {
        public List<string> Queries { get; set; }
    }

    public class SearchArgs
    {
        public string Query { get; set; }

        public Dictionary<string, string> QueryFilters { get; set; }

        public string TokenValue { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class SearchResponse : Dordenor.Common.ServiceResponse
    {
        public List<SearchGroupResult> SearchGroups { get; set; }

        public List<string> Tags { get; set; }

        public bool IsFuzzySearch { get; set; }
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
        public List<int> OriginEntityIds { get; set; }

        public string TileType { get; set; }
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

    public class SearchTileResult
    {
        public string Id { get; set; }

        public string Type { get; set; }

        public string Codename { get; set; }

        public int OriginEntityId { get; set; }
    }

    public class SearchGroupResult
    {
        public string GroupCodename { get; set; }

        public int? TilesCount { get; set; }

        public List<SearchTileResult> Tiles { get; set; }
    }

    public class CollectionTile : Denormalization.BaseTile
    {
    }

    public class SeriesTile : Denormalization.BaseTile
    {
    }

    public class CollectionContentTile
    {
    }
}
