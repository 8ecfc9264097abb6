// Stand-in for the backend's Dordenor.Video.Banners.Contracts.Messages contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Video.Banners.Contracts.Messages
{
    public class BannersData
    {
        public SlotResult SlotResult { get; set; }

        public List<Dordenor.Go.Contracts.Messages.DordenorGoBannerResult> Banners { get; set; }
    }

    public class GetBannersArgs
    {
        public string SlotCodename { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class SlotResult
    {
        public string Codename { get; set; }

        public string Template { get; set; }
    }
}
