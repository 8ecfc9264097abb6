/*
 * Returns prime-time entries; callers omitting the flag pass false.
 */
using Belberel.Sdk.Portable.Models;
using System.Collections.Generic;

namespace Belberel.Sdk.Portable.Services
{
    public interface IPrimeTimeService
    {
        IList<PrimeTimeModel> GetPrimeTimesList(bool shouldIncludeNow = false);
    }
}
