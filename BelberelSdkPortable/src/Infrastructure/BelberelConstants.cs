/*
 * Holds the fixed values the SDK shares: layout names, codenames matched against backend data,
 * lookup keys, error codes, analytics labels, paging limits and sizes. The nested static classes
 * only group these values and hold no behaviour. Most groups are const, which the compiler copies
 * into every calling assembly, so changing one means rebuilding those callers. The first three
 * groups are plain static fields instead, read at run time and assignable by any code.
 */
namespace Belberel.Sdk.Portable.Infrastructure
{
    /// <summary>
    /// Has no instance members and is reached only through its nested static classes.
    /// </summary>
    public class BelberelConstants
    {
        public static class Banners
        {
            /// <summary>
            /// Each value is identical to its field name, so a layout name given as text compares
            /// equal to the matching field.
            /// </summary>
            public static class Layout
            {
                public static string BannerCategories = "BannerCategories";
                public static string BannerExtravaganza = "BannerExtravaganza";
                public static string BannerFullscreen = "BannerFullscreen";
                public static string BannerList = "BannerList";
                public static string BannerListLarge = "BannerListLarge";
                public static string BannerPanorama = "BannerPanorama";
                public static string BannerPhoto = "BannerPhoto";
                public static string BannerWithChildren = "BannerWithChildren";
            }
        }

        public static class Configuration
        {
            public static string AgeRatingConfiguration = "AgeRatingConfiguration";
        }

        /// <summary>
        /// Each value is the same prefix plus a two-letter suffix, so adding a variant means adding
        /// a field in the same pattern.
        /// </summary>
        public static class OnboardingType
        {
            public static string GermanOnboarding = "onboarding-de";
            public static string PolishOnboarding = "onboarding-pl";
            public static string EnglishOnboarding = "onboarding-en";
        }

        /// <summary>
        /// Each value equals its field name. Lookups depend on the value, so renaming a field is
        /// harmless but editing a value breaks matching.
        /// </summary>
        public static class AcquireContentKeys
        {
            public const string
                DefaultMediaFile = "DefaultMediaFile",
                IsVodToLive = "IsVodToLive",
                RefreshTime = "RefreshTime",
                ServerTime = "ServerTime",
                VmapUrl = "VmapUrl";
        }

        /// <summary>
        /// The values carry a User_ prefix. Two field names spell Prefered with one r while their
        /// values use Preferred, so search by value when tracing usages.
        /// </summary>
        public static class Attributes
        {
            public const string
                ParentalControlMaxAge = "User_ParentalControlMaxAge",
                UserCaptionsDisabled = "User_CaptionsDisabled",
                UserPreferedAudioLanguage = "User_PreferredAudioLanguage",
                UserPreferedAudioSubType = "User_PreferredAudioSubType",
                UserPreferredCaptionsLanguage = "User_PreferredCaptionsLanguage",
                UserPreferredCaptionsSubType = "User_PreferredCaptionsSubType";
        }

        /// <summary>
        /// These are ints, unlike the string codename groups, and are compared with numeric error
        /// codes returned by the backend.
        /// </summary>
        public static class BackendErrorCodes
        {
            public const int
                LoginFailureBadLoginOrPassword = 9006,
                ExternalAuthenticationServiceNotAvailable = 10532;
        }

        public static class CategoriesCodenames
        {
            public const string
                Genre = "genre",
                Subcategory = "subcategory";
        }

        public static class Codenames
        {
            public static class Agreements
            {
                public const string
                    RegisterLoginAgreements = "register-login-agreements";
            }

            public static class Errors
            {
                public static class LocalPvr
                {
                    /// <summary>
                    /// RecordingsConflict here and Recordings.LocalPvrRecordingsConflict below hold
                    /// the same string, so either constant matches the same code.
                    /// </summary>
                    public const string
                         ChannelScheduleError = "channel_unpublished_error",
                         DeleteError = "delete_error",
                         DeleteOneError = "delete_one_error",
                         NoRecordingDevice = "not_found_local_pvr_recording_device",
                         RecordingsConflict = "local_pvr_recordings_conflict",
                         ScheduleError = "schedule_recording_error";
                }

                public static class Recordings
                {
                    public const string
                        QuotaInsufficient = "quota_insufficient",
                        LocalPvrRecordingsConflict = "local_pvr_recordings_conflict";
                }
            }

            public static class Roles
            {
                public const string
                    TileChannelLogoImageRoleCodename = "Video.Epg.Tiles.TileChannelLogoImageRoleCodename",
                    VideoMainRole = "main";
            }

            public static class Types
            {
                public const string
                    ProgramInternalGenre = "program-internal-genre",
                    ProgramInternalSubcategory = "program-internal-subcategory",
                    RecommenedToplist = "recommended";
            }
        }

        public static class Epg
        {
            public const int TimeShiftHours = 5;
        }

        public static class EventAnalytics
        {
            public const string
                Action = "Click",
                ButttonCategory = "Button",
                ErrorCategory = "Error",
                ErrorAction = "Appeared",
                LinkCategory = "Link",
                NavigationCategory = "Navigation",
                PlayerInformationCategory = "player_information",
                PlayerShortEpgCategory = "player_shortEPG",
                PlayerRecordCategory = "player_record",
                ShortEpgCategory = "shortEPG",
                WindowModeRecordCategory = "windowmode_record";
        }

        /// <summary>
        /// Used together as page 1 with a limit of 1000, a single request covers up to 1000
        /// recordings.
        /// </summary>
        public static class MaxPagination
        {
            public const int
                GetRecordingsPage = 1,
                GetRecordingsLimit = 1000;
        }

        public static class Notifications
        {
            public const string MessageDefinitionIdPushKey = "messagedefinitionid";
        }

        public static class OneChannelPage
        {
            public const string
                OneChannelPageCollectionsKey = "collections",
                OneChannelPageCollectionsCodename = "highlighted-channels";
        }

        /// <summary>
        /// Opacity factors on the 0 to 1 scale: a selected item is fully opaque and an unselected
        /// one is drawn at 54 percent.
        /// </summary>
        public static class Opacity
        {
            public const double
              Selected = 1,
              NotSelected = 0.54;
        }

        /// <summary>
        /// CastResizeParams begins with a question mark, so it must be appended to a URL that has
        /// no query string yet. It asks for a 300 by 300 resize.
        /// </summary>
        public static class Other
        {
            public const string
                CastResizeParams = "?m=resize&w=300&h=300",
                Password = "Password",
                SentryLevelKey = "Dordenor.Go.Mobile.SentryLevel",
                Service = "Service";
        }

        public static class Playlists
        {
            public const string
                Favourites = "favourites",
                LockedChannels = "locked-channels";
        }

        /// <summary>
        /// The Android and iOS entries hold the same pair of code points, so changing one glyph
        /// means updating both platform entries.
        /// </summary>
        public static class RecordingIcon
        {
            public const string
                AndroidRecordButtonIcon = "\ue9c1",
                AndroidNowRecordingButtonIcon = "\ue98c",
                IosRecordButtonIcon = "\ue9c1",
                IosNowRecordingButtonIcon = "\ue98c";
        }

        /// <summary>
        /// Unlike the rest of the class, these field names are lower camel case; their values are
        /// the stored setting keys.
        /// </summary>
        public static class SettingsPluginKeys
        {
            public const string
                tokenKey = "token",
                expirationTokenTimeKey = "tokenExpirationTime",
                customFieldKey = "custom";
        }

        public static class Sizes
        {
            public const int
                BannerMaxTileWidth = 600,
                BannerTileMargin = 32;
        }

        public static class Tiles
        {
            public const int DefaultCarouselTilesNo = 12;

            /// <summary>
            /// These are short lower-case codes, and ordinal string comparisons against them are
            /// case-sensitive.
            /// </summary>
            public static class BackendType
            {
                public const string
                    Chn = "chn",
                    Col = "col",
                    Prg = "prg",
                    Ser = "ser",
                    Vod = "vod";
            }

            /// <summary>
            /// Assembly-qualified names in the "Namespace.Type, Assembly" form, which Type.GetType
            /// can resolve. Renaming the types or their assemblies breaks any match on these
            /// strings.
            /// </summary>
            public static class QualifiedNames
            {
                public const string EpgChn = "Dordenor.Video.Epg.Messages.EpgChannelTile, Dordenor.Video.Epg2.Contracts";
                public const string EpgPrg = "Dordenor.Video.Epg.Messages.EpgProgramTile, Dordenor.Video.Epg2.Contracts";
                public const string DordenorGoChn = "Dordenor.Go.Messages.DordenorGoChannelTile, Dordenor.Go.Contracts";
                public const string DordenorGoPrg = "Dordenor.Go.Messages.DordenorGoProgramTile, Dordenor.Go.Contracts";
            }
        }

        /// <summary>
        /// Names a comparer by a string key whose value equals the field name.
        /// </summary>
        public static class UserProfileComparers
        {
            public const string UserStateProfileComparer = "UserStateProfileComparer";
        }
    }
}
