/*
 * The layout kind of a banner slot's template: the banner layouts are named after the templates
 * (BelberelConstants.Banners.Layout); a template without its own layout gets the panorama banner.
 */
using System.Collections.Generic;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Extensions;
using Belberel.Sdk.Portable.Infrastructure;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class BannerLayoutTemplateMapper : IBannerLayoutTemplateMapper
    {
        private static readonly List<string> layouts = IndexExtensions.GetFieldValues<string>(typeof(BelberelConstants.Banners.Layout));

        public string GetLayoutKind(string templateName)
        {
            return layouts.Contains(templateName) ? templateName : BelberelConstants.Banners.Layout.BannerPanorama;
        }
    }
}
