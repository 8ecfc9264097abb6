/*
 * Maps a button style name to two Android resource ids: one for the background drawable and one
 * for the text color. The mapping is held in one static lookup that callers read by key.
 */
using System.Collections.Generic;

namespace Belberel.Sdk.XF.Droid.Infrastructure
{
    public class ButtonStyleSet
    {
        /// <summary>
        /// Resource id of a drawable to use as the button background, not the drawable itself.
        /// </summary>
        public int BackgroundResource { get; set; }

        /// <summary>
        /// Resource id of a color, not a color value; the entries below take it from
        /// Resource.Color.
        /// </summary>
        public int TextColorResource { get; set; }
    }

    public static class DroidStyles
    {
        /// <summary>
        /// Holds four entries: Default, Raised, Pink and Login. Keys use the default case-sensitive
        /// string comparer, so "pink" finds nothing, and the indexer throws KeyNotFoundException
        /// for an unknown name where TryGetValue would not. Only the field is readonly; the
        /// dictionary itself can still be changed.
        /// </summary>
        public static readonly Dictionary<string, ButtonStyleSet> ButtonStyles = new Dictionary<string, ButtonStyleSet>
        {
            {
                "Default", new ButtonStyleSet
                {
                    BackgroundResource = Resource.Drawable.customButtonDefault,
                    TextColorResource = Resource.Color.light
                }
            },
            {
                "Raised", new ButtonStyleSet
                {
                    BackgroundResource = Resource.Drawable.customButtonRaised,
                    TextColorResource = Resource.Color.buttonLabelDark
                }
            },
            {
                "Pink", new ButtonStyleSet
                {
                    BackgroundResource = Resource.Drawable.customButtonPink,
                    TextColorResource = Resource.Color.white
                }
            },
            {
                "Login", new ButtonStyleSet
                {
                    BackgroundResource = Resource.Drawable.customButtonLogin,
                    TextColorResource = Resource.Color.tertiary_contrast
                }
            },
        };
    }
}
