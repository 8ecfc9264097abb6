/*
 * Shared base for the audio, quality and subtitle managers: track list plus current selection.
 */
using Belberel.Sdk.Abstractions.Models;
using System.Collections.Generic;

namespace Belberel.Sdk.Portable.Services
{
    public interface ITracksManager
    {
        TrackModel SelectedTrack { get; }
        IList<TrackModel> Tracks { get; }
    }
}
