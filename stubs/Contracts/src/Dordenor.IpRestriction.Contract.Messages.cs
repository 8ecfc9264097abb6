// Stand-in for the backend's Dordenor.IpRestriction.Contract.Messages contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.IpRestriction.Contract.Messages
{
    public class CheckIpAddressForContentsArgs
    {
        public List<int> ContentIds { get; set; }

        public string Token { get; set; }
    }

    public class CheckIpAddressForContentsResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class GetRegionsForContentsArgs
    {
    }

    public class GetRegionsForContentsResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class GetRegionsForIpAddressArgs
    {
        public string IpAddress { get; set; }

        public string Token { get; set; }
    }

    public class GetRegionsForIpAddressResponse : Dordenor.Common.ServiceResponse
    {
        public List<RegionResult> Regions { get; set; }
    }

    public class RegionResult
    {
        public string Codename { get; set; }
    }
}
