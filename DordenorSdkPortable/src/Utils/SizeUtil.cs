/*
 * Derives image heights from aspect ratios and builds query strings that request a server-side
 * crop at a given size.
 */
using System;
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Portable.Utils
{
    public static class SizeUtil
    {
        public static int CalculateHeight(double width, double aspectRatioFirstPart, double aspectRatioSecondPart)
        {
            // Rounds up. For width 100 at 16:9, 100 * (9 / 16) = 56.25, which gives 57.
            return (int)Math.Ceiling(width * (aspectRatioSecondPart / aspectRatioFirstPart));
        }

        public static string GetUrlForServerCrop(ServerCropMethodType methodType, int width, int height, string url)
        {
            return url + GetParamsForServerCrop(methodType, width, height);
        }

        public static string GetParamsForServerCrop(ServerCropMethodType methodType, int width, int height)
        {
            // The method name is lower-cased, and the string starts with "?". GetUrlForServerCrop
            // appends it directly, so width 200 and height 100 end the URL with "&w=200&h=100".
            return $"?m={methodType.ToString().ToLower()}&w={width}&h={height}";
        }
    }
}
