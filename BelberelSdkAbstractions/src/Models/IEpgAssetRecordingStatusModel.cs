/*
 * Recording status for an EPG tile; it adds series scheduling, recording ids and a nullable
 * retention time to the base status and timing.
 */
using System;
using Dordenor.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Models
{
    public interface IEpgAssetRecordingStatusModel : IRecordingStatusModel, IBaseTileModel, ITileTiming
    {
        bool IsSeriesScheduled { get; set; }

        int RecordingId { get; set; }

        string RecordingSeriesId { get; set; }

        int RecordingOrderId { get; set; }
        
        DateTimeOffset? RetentionTime { get; set; }
    }
}
