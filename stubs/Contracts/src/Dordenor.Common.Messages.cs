// Stand-in for the backend's Dordenor.Common.Messages contracts: data shapes with the members the SDKs use.
using System.Collections.Generic;

namespace Dordenor.Common.Messages
{
    public class GetSettingsArgs
    {
        public List<string> Settings { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetSettingsResponse : ServiceResponse
    {
        public Dictionary<string, object> Settings { get; set; }
    }
}
