// Stand-in for the backend's Dordenor.Player.Plugins.Abstractions.Data contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Player.Plugins.Abstractions.Data
{
    public class AdPlaybackInfo
    {
    }

    public class TrackingMetadata
    {
    }
}
