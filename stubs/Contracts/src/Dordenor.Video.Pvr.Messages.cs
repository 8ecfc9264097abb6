// Stand-in for the backend's Dordenor.Video.Pvr.Messages contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Video.Pvr.Messages
{
    public class ConflictingRecording
    {
        public GetRecordingsResponse.RecordingResult Recording { get; set; }

        public ChannelResult Channel { get; set; }

        public class ChannelResult
        {
            public string Title { get; set; }
        }
    }

    public class DeleteLocalRecordingArgs
    {
        public int RecordingId { get; set; }

        public string UserToken { get; set; }
    }

    public class DeleteLocalRecordingResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class DeleteRecordingArgs
    {
        public int RecordingId { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class DeleteRecordingResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class DeleteRecordingOrderArgs
    {
        public int RecordingOrderId { get; set; }

        public DeleteRelatedRecording DeleteRelatedRecordings { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class DeleteRecordingOrderResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class GetChannelsArgs
    {
        public string PlatformCodename { get; set; }
    }

    public class GetChannelsResponse : Dordenor.Common.ServiceResponse
    {
        public List<ChannelResult> Channels { get; set; }

        public class ChannelResult
        {
            public string CodeName { get; set; }

            public bool Catchupable { get; set; }

            public bool OnDemandRecording { get; set; }

            public bool OnDemandLocalRecording { get; set; }
        }
    }

    public class GetLocalPvrDevicesArgs
    {
        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetLocalPvrDevicesResponse : Dordenor.Common.ServiceResponse
    {
        public List<Dordenor.Video.Devices.Messages.DeviceResult> Devices { get; set; }
    }

    public class GetPvrAssetStatusArgs
    {
        public string PlatformCodeName { get; set; }
    }

    public class GetPvrAssetStatusResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class GetQuotaArgs
    {
        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetQuotaResponse : Dordenor.Common.ServiceResponse
    {
        // The user's recording space and what the recordings take of it, in seconds.
        public int Quota { get; set; }

        public int UsedQuota { get; set; }
    }

    public class SetQuotaArgs
    {
        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class SetQuotaResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class GetRecordingOrdersArgs
    {
        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetRecordingOrdersResponse : Dordenor.Common.ServiceResponse
    {
        public List<RecordingOrderResult> RecordingOrders { get; set; }

        public class RecordingOrderResult
        {
            public Dictionary<string, object> RecordingOrderConditions { get; set; }
        }
    }

    public class GetRecordingsResponse : Dordenor.Common.ServiceResponse
    {
        public class RecordingResult
        {
            public int RecordingId { get; set; }

            public int? ProgramId { get; set; }

            public int? RecordingOrderId { get; set; }

            public RecordingStatus Status { get; set; }

            public DateTimeOffset Stop { get; set; }

            public ProgramResult Program { get; set; }
        }

        public class ProgramResult
        {
            public string Title { get; set; }

            public DateTimeOffset Start { get; set; }

            public DateTimeOffset Stop { get; set; }
        }

        public GetRecordingsResponse.RecordingResult[] Recordings { get; set; }
    }

    public class GetRecordingsV2Args
    {
        public int Page { get; set; }

        public int Limit { get; set; }

        public RecordingFlags RecordingFlags { get; set; }

        public RecordingType RecordingType { get; set; }

        public RecordStatus? RecordStatusFilter { get; set; }

        public List<int> ProgramIds { get; set; }

        public string TokenValue { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetRecordingsV2Response : Dordenor.Common.ServiceResponse
    {
        public GetRecordingsResponse.RecordingResult[] Recordings { get; set; }

        public Dordenor.Common.Contracts.PaginationResult Pagination { get; set; }
    }

    public class ScheduleLocalPvrRecordingArgs
    {
        public Dordenor.Common.ExternalEntityIdentifier EpgId { get; set; }

        public bool ForceSchedule { get; set; }

        public string UserToken { get; set; }
    }

    public class ScheduleLocalPvrRecordingResponse : Dordenor.Common.ServiceResponse
    {
        public List<GetRecordingsResponse.RecordingResult> LocalPvrRecordings { get; set; }

        public List<ConflictingRecording> ConflictingRecordings { get; set; }
    }

    public class ScheduleRecordingArgs
    {
        public Dordenor.Common.ExternalEntityIdentifier EpgId { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class ScheduleRecordingResponse : Dordenor.Common.ServiceResponse
    {
        public int RecordingId { get; set; }
    }

    public class ScheduleSeriesRecordingResponse : Dordenor.Common.ServiceResponse
    {
        public int RecordingOrderId { get; set; }
    }

    public enum RecordingStatus
    {
        Unknown,
        Scheduled,
        Recorded,
        Pending = Scheduled,
        Finished = Recorded
    }

    public enum DeleteRelatedRecording
    {
    }

    public enum RecordingFlags
    {
        None,
        Channels
    }

    public enum RecordingType
    {
        Prg,
        All
    }

    public enum RecordStatus
    {
        Recording
    }
}
