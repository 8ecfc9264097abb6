/*
 * Quality-track contract over ITracksManager: takes loaded quality models with media tracks,
 * exposes a default quality string, and selects by track model.
 */
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Models;
using System.Collections.Generic;

namespace Belberel.Sdk.Portable.Services
{
    public interface IQualitiesManager : ITracksManager
    {
        string DefaultQuality { get; }

        void OnTracksLoaded(IEnumerable<QualityModel> qualities, MediaTrackResult[] mediaTracks);
        void SelectQuality(TrackModel trackModel);
    }
}
