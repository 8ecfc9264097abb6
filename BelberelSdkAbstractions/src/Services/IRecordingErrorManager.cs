/*
 * Declares asynchronous handling of a recording error, given its codename and the
 * ScheduleRecordingResult.
 */
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IRecordingErrorManager
    {
        Task HandleErrorAsync(string errorCodename, ScheduleRecordingResult scheduleRecordingResult);
    }
}
