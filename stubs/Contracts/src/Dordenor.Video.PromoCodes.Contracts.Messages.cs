// Stand-in for the backend's Dordenor.Video.PromoCodes.Contracts.Messages contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Video.PromoCodes.Contracts.Messages
{
    public class GetPromoCodeDetailsArgs
    {
        public string PromoCode { get; set; }

        public string UserToken { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetPromoCodeDetailsResponse : Dordenor.Common.ServiceResponse
    {
        public string ProductCodename { get; set; }
    }

    public class UseFreeCodeArgs
    {
        public string PromoCode { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class UseFreeCodeResult : Dordenor.Common.ServiceResponse
    {
    }
}
