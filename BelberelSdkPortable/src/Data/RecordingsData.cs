/*
 * Recordings kept in app data between refreshes, with the time of the last download.
 */
using System;
using System.Collections.Generic;
using Dordenor.Video.Pvr.Messages;

namespace Belberel.Sdk.Portable.Data
{
    public class RecordingsData
    {
        public List<GetRecordingsResponse.RecordingResult> RecordingsList { get; set; }

        public DateTimeOffset? LastUpdateDate { get; set; }

        public Dictionary<string, GetRecordingOrdersResponse.RecordingOrderResult> RecordingsOrders { get; set; }
    }
}
