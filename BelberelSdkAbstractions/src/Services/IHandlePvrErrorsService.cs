/*
 * Declares how PVR failures become a PvrErrorAction, either from an error codename with its
 * conflicting recordings or from a delete failure flag with its input record.
 */
using Dordenor.Video.Pvr.Messages;
using Belberel.Sdk.Abstractions.Data;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IHandlePvrErrorsService
    {
        Task<PvrErrorAction> HandlePvrErrorAsync(string errorCodename, List<ConflictingRecording> conflictRecordings);
        Task<PvrErrorAction> HandlePvrDeleteErrorAsync(bool fullFail, InputRecord inputRecord);
    }
}
