// Stand-in for the backend's Dordenor.Video.PromoCodes.Contracts.Messages contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Video.PromoCodes.Contracts.Messages
{
    public class GetPromoCodeDetailsArgs
    {
    }

    public class GetPromoCodeDetailsResponse
    {
    }

    public class UseFreeCodeArgs
    {
    }

    public class UseFreeCodeResult
    {
    }
}
