/*
 * Turns a recording error codename into user feedback. A recognized codename shows a localized
 * toast, and any other value is ignored.
 */
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class RecordingErrorManager : IRecordingErrorManager
    {
        private readonly IStringsService stringsService;
        private readonly IToastService toastService;

        public RecordingErrorManager(IStringsService stringsService, IToastService toastService)
        {
            this.stringsService = stringsService;
            this.toastService = toastService;
        }

        public async Task HandleErrorAsync(string errorCodename, ScheduleRecordingResult scheduleRecordingResult)
        {
            // A null codename falls to the default case, so nothing is shown and no exception is
            // thrown.
            switch (errorCodename)
            {
                // Only an insufficient-quota error is handled, and the scheduling result passed
                // with it does not change what is shown.
                case "quota_insufficient":
                    this.toastService.ShowToast(stringsService.Format("sdk.insufficientSpaceMessage"));
                    break;
                default:
                    break;
            }    
        }
    }
}
