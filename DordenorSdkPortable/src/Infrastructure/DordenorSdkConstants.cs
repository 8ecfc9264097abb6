/*
 * Groups string constants under nested static classes so callers share one spelling for each key:
 * setting names, dotted configuration lookup keys, environment and language codes, analytics
 * values and crash-report breadcrumb categories. Nothing here holds state or runs logic. Every
 * member is a compile-time constant, so its value is copied into each assembly that uses it when
 * that assembly is built, and a changed value only takes effect once those assemblies are rebuilt.
 */
using System;

namespace Dordenor.Sdk.Portable.Infrastructure
{
    public static class DordenorSdkConstants
    {
        /// <summary>
        /// Setting names differ in casing and wording from their constant names, and code that
        /// stores or reads settings sees only the string values. Changing a value therefore leaves
        /// anything saved under the old string unreachable by the new key.
        /// </summary>
        public static class AppSettingsKeys
        {
            public const string PreviousApplicationVersionKey = "PreviousApplicationVersionKey";
            public const string HasUserAcceptedCookiePolicy = "hasUserAcceptedCookiePolicy";
            public const string LastUpdateVersionKey = "lastUpdateVersion";
            public const string WasOnBoardingShownToUser = "WasOnBoardingShownToUser";
            public const string ApplicationTagKey = "applicationTag";
        }

        /// <summary>
        /// Lookup keys are dotted paths, except DeviceIdiomKey, which is a bare name.
        /// ForgetPasswordPageRoute and PortalPageUrl hold values whose last segments differ from
        /// the constant names.
        /// </summary>
        public static class Bootstrap
        {
            public const string CmsPageRoute = "Dordenor.Go.Cms.CmsPageRoute";
            public const string FaqRoute = "Dordenor.Go.Cms.FaqRoute";
            public const string ForgetPasswordPageRoute = "Dordenor.Belberel.User.Authentication.ForgotPasswordUrl";
            public const string DeviceIdiomKey = "DeviceIdiom";
            public const string IpCheckFrequency = "Belberel.IpRestriction.Common.Config.IpCheckFrequency";
            public const string IpCheckHostUrl = "Belberel.IpRestriction.Common.Config.IpCheckHostUrl";
            public const string JoinUsPageRoute = "Dordenor.Belberel.User.Authentication.JoinUsUrl";
            public const string MultilanguageFaqUrls = "Dordenor.Go.Cms.MultilanguageFaqUrls";
            public const string PlatformAnalyticsClientConfig = "Video.Analytics.PlatformAnalyticsClientConfig";
            public const string PortalPageUrl = "Video.Urls.PortalUrl";
            public const string StaticPageCategoryCodename = "Dordenor.Go.Cms.StaticPageCategoryCodename";
        }

        public static class Environments
        {
            public const string Dev = "dev";
            public const string Stage = "stage";
            public const string Uat = "uat";
            public const string Prod = "prod";
        }

        /// <summary>
        /// Values are grouped as Action, Category and Label. Action.Error and Category.Error are
        /// both the string "Error", so the value alone does not show which group it came from.
        /// </summary>
        public static class EventAnalytics
        {
            public static class Action
            {
                public const string Click = "Click";
                public const string Error = "Error";
                public const string Swipe = "Swipe";
            }

            public static class Category
            {
                public const string Button = "Button";
                public const string Error = "Error";
                public const string Link = "Link";
                public const string Navigation = "Navigation";
            }

            public static class Label
            {
                public const string Faq = "Faq";
            }
        }

        public static class Language
        {
            /// <summary>
            /// Two-letter ISO 639-1 language codes.
            /// </summary>
            public const string English = "en";
            public const string German = "de";
            public const string Polish = "pl";
        }

        public static class Other
        {
            /// <summary>
            /// Matches "Token", any word characters after it, then any run of quote, colon, equals
            /// or backslash characters, then a value of lowercase hex groups shaped 8-4-4-4-12.
            /// Group 1 holds the prefix and group 3 the hex value, so a replacement can keep the
            /// prefix. For userToken=0f1e2d3c-4b5a-6978-8a9b-0c1d2e3f4a5b, group 1 is "Token=".
            /// Without a case-insensitive option, uppercase hex or a lowercase "token" does not
            /// match.
            /// </summary>
            public const string TokenReplaceRegex = "(Token(\\w*)?[\":=\\\\]*)([0-9a-f]{8}[-]([0-9a-f]{4}[-]){3}[0-9a-f]{12}?)";
            /// <summary>
            /// Composite format string with two placeholders: string.Format with "a" and "b" gives
            /// "a-b-selectedCultureInfoLanguage".
            /// </summary>
            public const string SelectedLanguageKeyFormat = "{0}-{1}-selectedCultureInfoLanguage";
        }

        public static class Pages
        {
            public const string System = "System";
        }

        public static class Sentry
        {
            /// <summary>
            /// Categories are lowercase, dot-separated names, and PageOnAppearingStart and
            /// PageOnAppearingEnd are named as a start and end pair.
            /// </summary>
            public static class BreadcrumbCategories
            {
                public const string AppResume = "app.resume";
                public const string AppSleep = "app.sleep";
                public const string CommandCall = "command.call";
                public const string NavigationNavigate = "navigation.navigate";
                public const string NetworkRequest = "network.request";
                public const string NetworkResponse = "network.response";
                public const string PageCreate = "page.create";
                public const string PageDispose = "page.dispose";
                public const string PageOnAppearingStart = "page.onappearing.start";
                public const string PageOnAppearingEnd = "page.onappearing.end";
                public const string PageOnBackButtonPressed = "page.onbackbuttonpressed";
                public const string PageOnDisappearing = "page.ondisappearing";
                public const string PageParameterSet = "page.parameterset";
                public const string PlayerAc = "player.ac";
                public const string PlayerCastAc = "player.cast.ac";
                public const string PlayerCastConnected = "player.cast.connected";
                public const string PlayerCastDisconnected = "player.cast.disconnected";
                public const string PlayerEvent = "player.event";
                public const string PlayerOnCallBegin = "player.oncallbegin";
                public const string PlayerOnCallEnd = "player.oncallend";
                public const string PlayerPause = "player.pause";
                public const string PlayerPlay = "player.play";
                public const string PlayerStop = "player.stop";
                public const string PlayerTransform = "player.transform";
                public const string UserLogged = "user.logged";
                public const string UserLoggedOut = "user.loggedout";
                public const string UserRegisterDevice = "user.registerdevice";
            }

            public static class BreadcrumbData
            {
                public const string Timestamp = "timestamp";
            }
        }
    }
}
