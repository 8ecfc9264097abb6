/*
 * Copies layout settings into a tile model. The image role is always copied. The width is taken
 * from an application resource named by the description when one exists, otherwise from the
 * description's own width when it is positive.
 */
using System;
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Tiles;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Services.Implementations
{
    public class TileModelInitializer : ITileModelInitializer
    {
        public void InitializeTileModel(IBaseTileModel tileModel, TileLayoutDescription layoutDescription)
        {
            tileModel.ImageRole = layoutDescription.ImageRole;

            // This needs Application.Current to be set, and a blank key skips the resource lookup.
            if (!string.IsNullOrWhiteSpace(layoutDescription.TileWidthResourceKey) &&
                Application.Current.Resources.TryGetValue(layoutDescription.TileWidthResourceKey, out object tileWidth) &&
                tileWidth != null)
            {
                try
                {
                    // The unbox succeeds only for a boxed double. A resource of 120.0 gives 120,
                    // while an int 120 or a string throws and falls back to TileWidth. A fallback
                    // of zero or less leaves the model's width unchanged.
                    tileModel.TileWidth = (double)tileWidth;
                }
                catch (InvalidCastException)
                {
                    if (layoutDescription.TileWidth > 0)
                    {
                        tileModel.TileWidth = layoutDescription.TileWidth;
                    }
                }
            }
            else if (layoutDescription.TileWidth > 0)
            {
                tileModel.TileWidth = layoutDescription.TileWidth;
            }
        }
    }
}
