/*
 * CAP session handling: verifies acquire-content signatures, takes session info and handlers, and
 * reacts to play, pause, stop, sleep and resume.
 */
using System;
using System.Threading.Tasks;
using Dordenor.ContentAccessProvider.Messages;
using Dordenor.Video.Contracts;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface ICapService
    {
        bool VerifyAcquireContentSignature(AcquireContentResponseV2 acquireContentData);

        /// <summary>
        /// errorHandler receives a PlayerError code and an untyped object; progressHandler returns
        /// an int.
        /// </summary>
        void SetupCapManager(CAPSessionInfo capSessionInfo, Func<PlayerError, object, Task> errorHandler, Func<int> progressHandler);

        Task HandlePlayAsync();

        Task HandlePauseAsync();

        Task HandleStopAsync();

        Task HandleSleepAsync();

        Task<HandleResumeAppCapResult> HandleResumeAsync();
    }
}
