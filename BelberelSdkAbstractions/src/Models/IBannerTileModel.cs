/*
 * Data a banner tile binds to: channel and asset text, codenames, image and link URLs, button
 * settings, template, image size, progress and optional timing.
 */
using System;
using Dordenor.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Models
{
    public interface IBannerTileModel : IBaseTileModel
    {
        int? AgeRating { get; set; }

        string AssetDateDescription { get; set; }

        string ChannelName { get; set; }

        IBannerContentModel Content { get; set; }
        string CategoryCodename { get; set; }

        string ProductCodename { get; set; }

        string Genre { get; set; }

        string ImageUrl { get; set; }

        string LinkUrl { get; set; }

        string Name { get; set; }

        bool ShowHeader { get; set; }

        string Title { get; set; }

        string Text { get; set; }

        bool IsButtonEnabled { get; set; }

        string ButtonText { get; set; }

        string ButtonUrl { get; set; }

        string Template { get; set; }

        double ImageWidth { get; set; }

        double ImageHeight { get; set; }

        double Progress { get; set; }
        /// <summary>
        /// Start and Stop are nullable here, unlike the non-nullable ITileTiming values, so a
        /// banner can have no time window.
        /// </summary>
        DateTimeOffset? Start { get; set; }
        DateTimeOffset? Stop { get; set; }
    }
}
