// Stand-in for the backend's Dordenor.Go.Contracts.Messages contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Go.Contracts.Messages
{
    public class AuthenticateArgs
    {
        public string Login { get; set; }

        public string Password { get; set; }

        public Dictionary<string, string> AdditionalInfo { get; set; }

        public bool LongExpiration { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class AuthenticateResponse : Dordenor.Common.ServiceResponse
    {
        public GetProfileResponse Profile { get; set; }

        public int UserId { get; set; }

        public string Token { get; set; }

        public DateTimeOffset TokenExpirationTime { get; set; }
    }

    public class LogoutArgs
    {
        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class LogoutResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class RegisterArgs
    {
        public string Email { get; set; }

        public string Password { get; set; }

        public Dictionary<string, bool> Agreements { get; set; }

        public UserSex? Sex { get; set; }

        public DateTimeOffset? BirthDate { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class BelberelLocalChangePasswordArgs
    {
        public string OldPassword { get; set; }

        public string NewPassword { get; set; }

        public bool LongExpiration { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class LocalChangePasswordResult : Dordenor.Common.ServiceResponse
    {
    }

    public class BelberelSetLocalPasswordArgs
    {
        public string NewPassword { get; set; }

        public bool LongExpiration { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class SetLocalPasswordResult : Dordenor.Common.ServiceResponse
    {
    }

    public class RequestLocalPasswordResetArgs
    {
        public string Email { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class RequestLocalPasswordResetResult : Dordenor.Common.ServiceResponse
    {
    }

    public class BootstrapResponse : Dordenor.Common.ServiceResponse
    {
        public DateTimeOffset ServerTime { get; set; }

        public Dictionary<string, object> Settings { get; set; }

        public CheckVersionResponse CheckVersion { get; set; }

        public Dictionary<string, object> Recommendations { get; set; }

        public bool IsDeviceAllowed { get; set; }

        public List<string> AvailableCookiePoliceCodenames { get; set; }

        public List<Dordenor.IpRestriction.Contract.Messages.RegionResult> Regions { get; set; }

        public Dictionary<string, List<PageContentInfoResult>> Cms { get; set; }
    }

    public class MobileManagementResponse : Dordenor.Common.ServiceResponse
    {
        public CheckVersionResponse CheckVersion { get; set; }
    }

    public class DordenorGoBannerResult
    {
        public string TileId { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public string ImageUrl { get; set; }

        public string LinkUrl { get; set; }
    }

    public class DordenorGoGetBannersResponse : Dordenor.Common.ServiceResponse
    {
        public Dordenor.Video.Banners.Contracts.Messages.SlotResult Slot { get; set; }

        public List<DordenorGoBannerResult> Banners { get; set; }
    }

    public class GetPageContentArgs
    {
        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetPageContentResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class GetPageContentsInfoResult : Dordenor.Common.ServiceResponse
    {
    }

    public class GetProfileArgs
    {
        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetSectionContentArgs
    {
        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetSectionContentResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class GetProfileResponse : Dordenor.Common.ServiceResponse
    {
        public SentryLevelLogging SentryLevel { get; set; }

        public string Login { get; set; }

        public Dictionary<string, object> Attributes { get; set; }

        public List<Dordenor.IpRestriction.Contract.Messages.RegionResult> Regions { get; set; }

        public Dictionary<string, List<Dordenor.Video.Contracts.Messages.PlaylistMediaContentResult>> Playlists { get; set; }

        public List<AvailableChannelResult> AvailableChannels { get; set; }

        public List<AvailablePpvResult> AvailablePpvs { get; set; }

        public List<Dordenor.Video.Contracts.Messages.UserRightResult> Products { get; set; }

        public List<Dordenor.Video.Contracts.Messages.ContentResult> Contents { get; set; }

        public List<Dordenor.Video.Agreements.Messages.UserAgreementResult> Agreements { get; set; }

        public List<string> AgreementCodenamesAfterLogin { get; set; }

        public bool ShowAgreementsPopup { get; set; }

        public bool CatchupEnabled { get; set; }

        public bool CatchupAgreementMissing { get; set; }

        public bool NpvrEnabled { get; set; }

        public bool NpvrAgreementMissing { get; set; }

        public bool LpvrEnabled { get; set; }

        public bool LpvrAgreementMissing { get; set; }

        public bool TimeshiftEnabled { get; set; }

        public bool TimeshiftAgreementMissing { get; set; }
    }

    public class AvailableChannelResult
    {
        public int Id { get; set; }

        public bool CanPlay { get; set; }

        public bool CatchupEnabled { get; set; }

        public DateTimeOffset? CatchupFrom { get; set; }

        public int CatchupBackDays { get; set; }

        public bool NpvrEnabled { get; set; }

        public DateTimeOffset? NpvrFrom { get; set; }

        public bool TimeshiftEnabled { get; set; }

        public int? TimeshiftSeconds { get; set; }
    }

    public class AvailablePpvResult
    {
        public string ProgramCodename { get; set; }

        public bool IsAvailable { get; set; }
    }

    public class RegisterResponse : Dordenor.Common.ServiceResponse
    {
        public int? UserId { get; set; }

        public string TokenValue { get; set; }

        public DateTimeOffset? TokenExpirationTime { get; set; }

        public int AuthorizationExpirationTimeInMinutes { get; set; }

        public PasswordPolicyConfig PolicyConfig { get; set; }

        public class PasswordPolicyConfig
        {
            public int MinLength { get; set; }
        }
    }

    public enum UserSex
    {
    }

    public enum SentryLevelLogging
    {
        None,
        InfoAndError,
        All
    }

    public class BootstrapArgs
    {
        public string PlatformCodename { get; set; }

        public Dordenor.Video.Devices.Messages.GeneralDeviceType GeneralDeviceType { get; set; }

        public bool IsJailbreakOrRooted { get; set; }

        public string OperatingSystem { get; set; }

        public string VersionOs { get; set; }

        public string Model { get; set; }

        public string AppVersion { get; set; }

        public string ApplicationTag { get; set; }
    }

    public class CheckVersionResponse
    {
        public CheckVersionResponseAction Action { get; set; }

        public string Version { get; set; }

        public string DefaultTitle { get; set; }

        public string DefaultText { get; set; }

        public string HelpUrl { get; set; }

        public string ShopUrl { get; set; }

        public string ApiUrlOverride { get; set; }
    }

    public class PageContentInfoResult
    {
        public string Codename { get; set; }

        public string Title { get; set; }

        public string Lead { get; set; }
    }

    public class TimedMediaFileResult : Dordenor.Video.Contracts.Messages.MediaFileResult
    {
        public DateTimeOffset Start { get; set; }

        public DateTimeOffset Stop { get; set; }
    }

    public class DordenorGoVodTile : Dordenor.Belberel.Vod.Tiles.Contracts.VodTile
    {
    }

    public enum CheckVersionResponseAction
    {
        None,
        WarningForInfo,
        ForceUpdate
    }
}
