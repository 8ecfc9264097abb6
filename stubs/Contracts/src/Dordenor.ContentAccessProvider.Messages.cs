// Stand-in for the backend's Dordenor.ContentAccessProvider.Messages contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.ContentAccessProvider.Messages
{
    public class CAPSessionInfo
    {
        public string CAPPublicUrl { get; set; }

        public int CAPIntervalSeconds { get; set; }

        public int CAPRetryCount { get; set; }

        public int CAPRetrySeconds { get; set; }

        public int CAPConnectionTimeoutSeconds { get; set; }

        public string SessionId { get; set; }
    }

    public class PingArgs
    {
        public string SessionId { get; set; }

        public int Counter { get; set; }

        public EventType Status { get; set; }

        public int DurationSeconds { get; set; }

        public int ProgressSeconds { get; set; }

        public string Signature { get; set; }
    }

    public class PingResponse : Dordenor.Common.ServiceResponse
    {
        public int Counter { get; set; }

        public int PlaybackCondition { get; set; }

        public string Signature { get; set; }
    }

    public enum EventType
    {
        Play,
        Pause,
        Stop
    }
}
