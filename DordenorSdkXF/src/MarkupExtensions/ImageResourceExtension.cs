/*
 * Loads an embedded image resource named in XAML as an ImageSource, and returns null when no
 * Source is set.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Dordenor.Sdk.XF.MarkupExtensions
{
    [ContentProperty("Source")]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
            {
                return null;
            }

            // Source is taken as the embedded resource name.
            object imageSource = Xamarin.Forms.ImageSource.FromResource(Source);

            return imageSource;
        }
    }
}
