/*
 * Recording status and feature flags for an asset, plus settable Start, Stop and Title that shadow
 * the get-only timing members it inherits.
 */
using System;
using Dordenor.Video.Contracts.Messages;

namespace Belberel.Sdk.Abstractions.Models
{
    public interface IAssetRecordingManagmentModel : IEpgAssetRecordingStatusModel, IFeaturesManagmentModel
    {
        DateTimeOffset Start { get; set; }

        DateTimeOffset Stop { get; set; }

        string Title { get; set; }
    }
}
