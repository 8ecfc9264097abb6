/*
 * Groups the player's string keys and numeric settings into nested static classes, one per
 * concern: action and event names, analytics labels, setting keys, layer and state names, and
 * layout measurements. Every member is a compile-time constant, so callers in other assemblies
 * bake the value in at build time and only see a change after they are rebuilt.
 */
namespace Belberel.Sdk.Portable.Infrastructure
{
    public static class PlayerConstants
    {
        public const string IsBlackoutedCodename = "isBlackouted";

        /// <summary>
        /// nameof yields the identifier text, so these values are "ClosePlayer" and
        /// "DestroyPlayerScope", the same strings as the matching PlayerEventConstansKeys fields;
        /// renaming a field here changes its value.
        /// </summary>
        public static class ActionsProviderKeys
        {
            public const string ClosePlayer = nameof(ClosePlayer);
            public const string DestroyPlayerScope = nameof(DestroyPlayerScope);
        }

        /// <summary>
        /// Values mix literal phrases containing spaces with nameof results; Click and Swipe
        /// resolve to their capitalised field names.
        /// </summary>
        public static class AnaliticsEventAction
        {
            public const string ButtonPress = "button press";
            public const string Click = nameof(Click);
            public const string Swipe = nameof(Swipe);
            public const string PercentPlayed = "percent played";
        }

        /// <summary>
        /// Category strings follow three spellings: hyphenated with a capital P, player_ snake case
        /// and windowmode_ snake case; PlayerVideo uses the snake-case form.
        /// </summary>
        public static class AnaliticsEventCategory
        {
            public const string PlayerPlay = "Player-play";
            public const string PlayerPause = "Player-pause";
            public const string PlayerSubtitle = "Player-subtitle-settings";
            public const string PlayerAudio = "Player-audio-settings";
            public const string PlayerQuality = "Player-quality-settings";
            public const string PlayerExit = "Player-exitfullscreen";
            public const string PlayerStartover = "player_startover";
            public const string PlayerBackward = "player_backward";
            public const string PlayerForward = "player_forward";
            public const string PlayerToLive = "player_tolive";

            public const string WindowModeFullScreen = "windowmode_fullscreen";
            public const string WindowModeStartOver = "windowmode_startover";
            public const string WindowModeBackward = "windowmode_backward";
            public const string WindowModeForward = "windowmode_forward";
            public const string WindowModePause = "windowmode_pause";
            public const string WindowModePlay = "windowmode_play";
            public const string WindowModeFloating = "windowmode_floatingplayer";
            public const string WindowModeToLive = "windowmode_tolive";

            public const string PlayerVideo = "player_video";
        }

        /// <summary>
        /// Most values are dotted, qualified setting names; WatchTimeLimitsArrayKey is the only
        /// bare, undotted name in the group.
        /// </summary>
        public static class ApiSettingsKeys
        {
            public const string CapAppSleepPingInterval = "Belberel.Player.Mobile.Config.CapAppSleepPingInterval";
            public const string IsWatchTimeLimitsEnabled = "Dordenor.Belberel.User.Player.WatchTimeLimitsEnabled";
            public const string PlatformAnalyticsClientConfig = "Video.Analytics.PlatformAnalyticsClientConfig";
            public const string WatchTimeLimitsArray = "Dordenor.Belberel.User.Player.WatchTimeLimits";
            public const string WatchTimeLimitsArrayKey = "TimeLimits";
            public const string YouboraAccountName = "Belberel.Player.Common.Config.YouboraAccountName";
            public const string StartTimeMinutesMargin = "Video.Pvr.General.StartTimeMinutesMargin";
        }

        public static class ContainersKeys
        {
            public const string AssetPageContainer = "Container";
        }

        public static class ContentTypes
        {
            /// <summary>
            /// MIME type registered for MPEG-DASH manifests.
            /// </summary>
            public const string DashContentType = "application/dash+xml";
        }

        /// <summary>
        /// Keys are camelCase, unlike the dotted names in ApiSettingsKeys; IsWatchingLimitEnabled
        /// and WatchingLimitForDevice sit beside the watch-time keys there but are different
        /// strings.
        /// </summary>
        public static class CrossSettingsKeys
        {
            public const string DefaultQuality = "defaultQuality";
            public const string IsWatchingLimitEnabled = "isWatchingLimitEnabled";
            public const string WatchedTimeInSeconds = "watchedTimeInSeconds";
            public const string WatchingLimitForDevice = "watchingLimitForDevice";
        }

        public static class DefaultValues
        {
            /// <summary>
            /// Seconds by its name, so 900 is 15 minutes.
            /// </summary>
            public const int CapAppSleepPingIntervalSeconds = 900;
        }

        /// <summary>
        /// Like StatesKeys, these values come from nameof and equal the field names, e.g. Stream is
        /// "Stream".
        /// </summary>
        public static class LayersKeys
        {
            public const string Stream = nameof(Stream);
            public const string WindowControls = nameof(WindowControls);
            public const string FullscreenControls = nameof(FullscreenControls);
            public const string FloatingControls = nameof(FloatingControls);
        }

        public static class Measurements
        {
            /// <summary>
            /// Width and height ratio form 16:9; for a width of 320 that ratio gives a height of
            /// 320 * 9 / 16 = 180.
            /// </summary>
            public const int PlayerWidthRatio = 16;
            public const int PlayerHeightRatio = 9;
            /// <summary>
            /// A factor of 0.5 halves each dimension: a 320 by 180 player scaled by it is 160 by
            /// 90.
            /// </summary>
            public const float FloatingPlayerScaleFactor = 0.5f;
            public const float FloatingPlayerMargin = 10f;
            public const float TabBarHeight = 49f;
        }

        public static class PageCacheKeys
        {
            public const string CurrentAssetPage = "CurrentAssetPage";
        }

        /// <summary>
        /// Unlike the nameof groups, these are written as literals, yet each value equals its field
        /// name; keep the two in step when renaming. ClosePlayer and DestroyPlayerScope also equal
        /// the ActionsProviderKeys values.
        /// </summary>
        public static class PlayerEventConstansKeys
        {
            public const string AppearingAssetPage = "AppearingAssetPage";
            public const string CastDialogOpened = "CastDialogOpened";
            public const string ClosePlayer = "ClosePlayer";
            public const string DestroyPlayerScope = "DestroyPlayerScope";
            public const string DisappearingAssetPage = "DisappearingAssetPage";
            public const string OnAppPaused = "OnAppPaused";
            public const string OnAppResumed = "OnAppResumed";
            public const string OnBackButtonPressed = "OnBackButtonPressed";
            public const string OnIncommingCallEnd = "OnIncommingCallEnd";
            public const string OnIncommingCallRing = "OnIncommingCallRing";
            public const string OnFloatingPlayerClick = "OnFloatingPlayerClick";
            public const string OnLandscapeOrientation = "OnLandscapeOrientation";
            public const string OnOrientationChange = "OnOrientationChange";
            public const string OnPortraitOrientation = "OnPortraitOrientation";
            public const string SwipeToFloating = "SwipeToFloating";
            public const string TransformToFloatingCommand = "TransformToFloatingCommand";
            public const string TransformToFullscreenCommand = "TransformToFullscreenCommand";
            public const string TransformToWindowedModeCommand = "TransformToWindowedModeCommand";
            public const string WindowFocusChanged = "WindowFocusChanged";
        }

        /// <summary>
        /// Five state names from nameof; FloatingHiddenRight and FloatingHiddenLeft are separate
        /// values beside Floating.
        /// </summary>
        public static class StatesKeys
        {
            public const string Window = nameof(Window);
            public const string Floating = nameof(Floating);
            public const string Fullscreen = nameof(Fullscreen);
            public const string FloatingHiddenRight = nameof(FloatingHiddenRight);
            public const string FloatingHiddenLeft = nameof(FloatingHiddenLeft);
        }
    }
}
