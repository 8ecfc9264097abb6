/*
 * Declares checks keyed by channel id and start time: a catch-up expiration date, plus catch-up
 * and NPVR start-time checks.
 */
using System;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IProductExpirationTimeService
    {
        DateTimeOffset GetCatchupExpirationDate(int channelId, DateTimeOffset startTime);
        bool CheckCatchupStartTime(int channelId, DateTimeOffset startTime);
        bool CheckNpvrStartTime(int channelId, DateTimeOffset startTime);
    }
}
