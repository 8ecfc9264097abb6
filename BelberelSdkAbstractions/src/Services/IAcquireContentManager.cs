/*
 * Requests content access for a codename and reports back through HTTP-error, success and
 * session-limit callbacks.
 */
using System;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IAcquireContentManager
    {
        /// <summary>
        /// The session-limit callback receives a string; the success callback receives
        /// PlaybackData.
        /// </summary>
        Task CallAcquireContentAsync(
            string codename,
            bool isLive,
            Func<Task> httpErrorHandler,
            Func<PlaybackData, Task> successHandler,
            Func<string, Task> capSessionLimitHandler,
            bool isFreeAccess);
    }
}
