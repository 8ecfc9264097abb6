// Stand-in for the backend's Dordenor.Belberel.Vod.Tiles.Messages contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Belberel.Vod.Tiles.Messages
{
    public class FilterVodTilesArgs
    {
    }

    public class GetVodTilesResponse
    {
    }
}
