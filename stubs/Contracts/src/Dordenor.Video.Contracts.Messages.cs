// Stand-in for the backend's Dordenor.Video.Contracts.Messages contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Video.Contracts.Messages
{
    public class AddMediaContentPlaylistArgs
    {
        public Dordenor.Common.EntityIdentifier ContentEntityId { get; set; }

        public string PlaylistCodename { get; set; }

        public string TokenValue { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class AddMediaContentPlaylistResult : Dordenor.Common.ServiceResponse
    {
    }

    public class RemoveMediaContentPlaylistArgs
    {
        public Dordenor.Common.EntityIdentifier ContentEntityId { get; set; }

        public string PlaylistCodename { get; set; }

        public string TokenValue { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class RemoveMediaContentPlaylistResult : Dordenor.Common.ServiceResponse
    {
    }

    public class SetMediaContentsArgs
    {
        public Dordenor.Common.EntityIdentifier[] ContentEntityIds { get; set; }

        public string PlaylistCodename { get; set; }

        public string TokenValue { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class SetMediaContentsResult : Dordenor.Common.ServiceResponse
    {
    }

    public class GetContinueContentsArgs
    {
        public int[] ContentIds { get; set; }

        public int? Page { get; set; }

        public int? Limit { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetContinueContentsResponse : Dordenor.Common.ServiceResponse
    {
        public List<Dordenor.Video.Contracts.ContinueResult> ContinueList { get; set; }
    }

    public class BuyExternalArgs
    {
        public string ProductCodename { get; set; }

        public string PaymentMethodCodename { get; set; }

        public decimal ExpectedAmount { get; set; }

        public Dictionary<string, string> Parameters { get; set; }

        public string TokenValue { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class BuyExternalResult : Dordenor.Common.ServiceResponse
    {
        public bool Success { get; set; }
    }

    public class CancelPaymentOrderArgs
    {
        public int PaymentOrderId { get; set; }

        public string Credential { get; set; }

        public string Token { get; set; }

        public string TokenValue { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class CancelPaymentOrderResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class CheckContentRightsArgs
    {
        public string ContentCodename { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class CheckContentRightsResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class GetContentArgs
    {
        public string PageContentCodename { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetContentsArgs
    {
        public int Page { get; set; }

        public int Limit { get; set; }

        public List<string> OrCategoryCodenames { get; set; }

        public List<string> CategoryCodenames { get; set; }

        public List<int> CategoryIds { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetPageContentResult : Dordenor.Common.ServiceResponse
    {
    }

    public class GetPageContentsResult : Dordenor.Common.ServiceResponse
    {
    }

    public class GetPlaylistMediaContentsArgs
    {
        public int Page { get; set; }

        public int Limit { get; set; }

        public string PlaylistCodename { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetPlaylistMediaContentsResponse : Dordenor.Common.ServiceResponse
    {
        public List<PlaylistMediaContentResult> MediaContents { get; set; }

        public Dordenor.Common.Contracts.PaginationResult MediaContentsPagination { get; set; }
    }

    public class PlaylistMediaContentResult
    {
        public int Id { get; set; }

        public string Codename { get; set; }

        public string Title { get; set; }

        public string ContentType { get; set; }

        public string TileId { get; set; }
    }

    public class GetProductsArgs
    {
        public List<string> ProductListCodenames { get; set; }

        public bool ExcludeProductsWithoutPrices { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetProductsResult : Dordenor.Common.ServiceResponse
    {
        public List<ProductResult> Products { get; set; }
    }

    public class ProductResult
    {
    }

    public class GetUserAttributesArgs
    {
        public List<string> Attributes { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetUserAttributesResponse : Dordenor.Common.ServiceResponse
    {
        public Dictionary<string, object> Attributes { get; set; }
    }

    public class SetUserAttributesArgs
    {
        public Dictionary<string, object> Attributes { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class SetUserAttributesResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class GetUserProductsArgs
    {
        public string TokenValue { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetUserProductsResult : Dordenor.Common.ServiceResponse
    {
        public List<UserProductResult> Products { get; set; }
    }

    public class UserProductResult
    {
    }

    public class GetUserRightsArgs
    {
        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetUserRightsResponse : Dordenor.Common.ServiceResponse
    {
        public List<UserRightResult> Rights { get; set; }

        public List<ContentResult> Contents { get; set; }
    }

    public class UserRightResult
    {
        public ProductType ProductType { get; set; }

        public string ProductCodename { get; set; }

        public string ContentCodename { get; set; }

        public DateTimeOffset? DateFrom { get; set; }

        public DateTimeOffset? DateTo { get; set; }
    }

    public class ContentResult
    {
        public int Id { get; set; }

        public string ContentCodename { get; set; }
    }

    public class MediaFileResult
    {
        public string RoleCodename { get; set; }

        public List<MediaFormatResult> Formats { get; set; }
    }

    public class MediaFormatResult
    {
        public MediaFileFormatType Type { get; set; }

        public string Url { get; set; }

        public MediaTrackResult[] MediaTracks { get; set; }
    }

    public class MediaTrackResult
    {
        public MediaTrackType Type { get; set; }

        public string Url { get; set; }

        public string DisplayName { get; set; }

        public string Language { get; set; }

        public MediaTrackSubtype? Subtype { get; set; }
    }

    public enum MediaTrackSubtype
    {
        NotSet,
        AudioDescription,
        Dubbing,
        VoiceOver
    }

    public enum ProductType
    {
        Package,
        Media
    }

    public enum MediaFileFormatType
    {
        Dash,
        MpegDash = Dash
    }

    public enum MediaTrackType
    {
        Subtitles,
        Audio
    }

    public class CategoryResult
    {
        public string Name { get; set; }
    }

    public class CountryResult
    {
        public string Name { get; set; }
    }

    public class ImageResult
    {
        public string Role { get; set; }

        public string Url { get; set; }
    }

    public class PersonResult
    {
        public int Id { get; set; }

        public string Codename { get; set; }

        public string FullName { get; set; }

        public string RoleCodename { get; set; }
    }
}
