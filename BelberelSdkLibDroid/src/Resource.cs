using Android.Support.V7.App;
using Com.Google.Android.Exoplayer2.UI;

namespace Belberel.Sdk.Lib.Droid
{
    // Stands in for the class the Android build generates from Resources/ (not in the sources): the Chromecast button
    // and ExoPlayer view layouts, the button id, and the media router theme, attribute and styleable.
    public partial class Resource
    {
        public partial class Attribute
        {
            public static int mediaRouteButtonStyle = 0x7f030201;
        }

        public partial class Id
        {
            public static int chromecastMediaRouteButton = 0x7f080201;
        }

        public partial class Layout
        {
            public static int belberel_exo_player_view = 0x7f0b0201;

            public static int chromecast_media_route_button = 0x7f0b0202;

            static Layout()
            {
                Android.Views.LayoutInflater.AddLayout(belberel_exo_player_view, context => new PlayerView(context));
                Android.Views.LayoutInflater.AddLayout(chromecast_media_route_button, context => new MediaRouteButton(context) { Id = Id.chromecastMediaRouteButton });
            }
        }

        public partial class Style
        {
            public static int Theme_MediaRouter = 0x7f0f0201;
        }

        public partial class Styleable
        {
            public static int[] MediaRouteButton = { 0x7f030202 };

            public static int MediaRouteButton_externalRouteEnabledDrawable = 0;
        }
    }
}
