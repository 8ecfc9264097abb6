// Stand-in for the backend's Dordenor.Video.Contracts contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Video.Contracts
{
    public class AcquireContentResponseV2 : Dordenor.Common.ServiceResponse
    {
        public List<Dordenor.Video.Contracts.Messages.MediaFileResult> MediaFiles { get; set; }

        public List<DrmInfoResult> DrmInfo { get; set; }

        public Dictionary<string, object> AdditionalInfo { get; set; }

        public Dordenor.ContentAccessProvider.Messages.CAPSessionInfo Cap { get; set; }

        public string Signature { get; set; }

        public class DrmInfoResult
        {
            public DrmSystemType DrmSystem { get; set; }

            public string LicenseServerUrl { get; set; }

            public string DrmChallengeCustomData { get; set; }
        }
    }

    public class AcquireContentV2Args
    {
        public Dordenor.Common.ExternalEntityIdentifier Id { get; set; }

        public string DeviceKey { get; set; }

        public int? TransactionItemId { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class ContinueResult
    {
        public int ContentId { get; set; }

        public string DenormalizedId { get; set; }

        public bool IsWatched { get; set; }

        public double ProgressPercent { get; set; }

        public int ProgressSeconds { get; set; }
    }

    public class AnalyticsClientConfig
    {
        public Dictionary<string, PlatformAnalyticsClientConfig> Platforms { get; set; }
    }

    public class PlatformAnalyticsClientConfig
    {
        public GoogleAnalyticsConfig gaConfig { get; set; }

        public NuragoConfig nuragoConfig { get; set; }

        public YouboraConfig youboraConfig { get; set; }
    }

    public class GoogleAnalyticsConfig
    {
        public bool Enabled { get; set; }

        public string WebId { get; set; }
    }

    public enum DrmSystemType
    {
        Widevine,
        PlayReady,
        IcrossDrmV2
    }

    public class NuragoConfig
    {
        public bool Enabled { get; set; }

        public string PlayerId { get; set; }

        public string ConfigUrl { get; set; }

        public string MediaId { get; set; }
    }

    public class YouboraConfig
    {
        public bool Enabled { get; set; }

        public string AccountName { get; set; }
    }
}
