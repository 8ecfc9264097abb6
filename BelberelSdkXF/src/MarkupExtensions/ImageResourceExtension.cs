/*
 * Lets XAML load an image from an embedded resource by its resource name.
 */
namespace Belberel.Sdk.XF.MarkupExtensions
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// ContentProperty makes Source the markup's default argument, so the name can be written
    /// without "Source=".
    /// </summary>
    [ContentProperty(nameof(Source))]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (this.Source == null)
            {
                // A missing Source yields no image.
                return null;
            }

            return ImageSource.FromResource(this.Source);
        }
    }
}
