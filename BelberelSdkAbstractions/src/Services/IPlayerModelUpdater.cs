/*
 * Declares a settable PlayerModel alongside asset-detail and progress update calls, and an
 * observable of played-asset updates.
 */
using System;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerModelUpdater
    {
        PlayerModel Model { get; set; }
        IObservable<IPlayAssetModel> PlayerAssetUpdated { get; }
        void SetAssetDetails(IPlayAssetModel tile, VideoType videoType);
        void UpdateBufferedProgress();
        void UpdateProgress();
        /// <summary>
        /// Only the visible-progress update takes an explicit TimeSpan; the other two progress
        /// updates take no arguments.
        /// </summary>
        void UpdateVisibleProgress(TimeSpan progress);
    }
}
