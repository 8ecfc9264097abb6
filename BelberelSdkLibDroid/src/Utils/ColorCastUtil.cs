/*
 * Reads the external-route drawable from the MediaRouter theme's media route button style, so
 * callers can reuse the cast button icon.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Belberel.Sdk.Lib.Droid.Utils
{
    public class ColorCastUtil
    {
        public static Drawable GetMediaRouteButtonDrawable(Context context)
        {
            TypedArray styledAttributes = new ContextThemeWrapper(context, Resource.Style.Theme_MediaRouter)
                .ObtainStyledAttributes(default(IAttributeSet), Resource.Styleable.MediaRouteButton, Resource.Attribute.mediaRouteButtonStyle, 0);
            var mediaRouteButtonDrawable = styledAttributes.GetDrawable(Resource.Styleable.MediaRouteButton_externalRouteEnabledDrawable);

            // Recycle hands the TypedArray back to the system, so the drawable has to be read
            // before this call and the array is not touched after it.
            styledAttributes.Recycle();
            return mediaRouteButtonDrawable;
        }
    }
}
