/*
 * Turns recording error codes into localized alerts and reports the user's choice as a
 * PvrErrorAction. HandlePvrErrorAsync fills an InputRecord from the first conflicting recording
 * and rebuilds the six known error models with GetErrorsList. It then picks the model matching the
 * code and passes it to CheckErrorTypeAsync. HandlePvrDeleteErrorAsync picks one of the two delete
 * models by fullFail and shows it directly. Two-button alerts go through ShowDisplayAlertAsync,
 * which maps the confirm button to RepeatRequest or OverrideRecord; ErrorAppeared is the result
 * whenever no action is chosen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Pvr.Messages;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Portable.Services.Implementations
{
	public class HandlePvrErrorsService : IHandlePvrErrorsService
    {
		protected readonly IStringsService stringService;
		protected readonly IAlertService alertService;
        protected readonly IPvrApiService pvrApiService;
		protected readonly IResponseHandler responseHandler;
        protected readonly IToastService toastService;

        public HandlePvrErrorsService(
            IStringsService stringService,
            IAlertService alertService,
            IPvrApiService pvr2ApiService,
            IResponseHandler responseHandler,
            IToastService toastService)
        {
            this.stringService = stringService;
            this.alertService = alertService;
        }

        /// <summary>
        /// A null errorCodename returns ErrorAppeared without showing any alert.
        /// </summary>
        public async Task<PvrErrorAction> HandlePvrErrorAsync(string errorCodename, List<ConflictingRecording> conflictRecordings)
        {
            var action = PvrErrorAction.ErrorAppeared;

            var inputRecord = new InputRecord();

            if (conflictRecordings != null)
            {
                // Only the first recording is used; for a program from 20:00 to 21:30, Time
                // becomes "20:00-21:30". An empty list leaves all three fields null.
                inputRecord = new InputRecord()
                {
                    Title = conflictRecordings.Select(x => x.Recording.Program.Title).FirstOrDefault(),
                    Channel = conflictRecordings.Select(x => x.Channel.Title).FirstOrDefault(),
                    Time = conflictRecordings.Select(x => string.Format("{0:HH:mm}-{1:HH:mm}", x.Recording.Program.Start, x.Recording.Program.Stop)).FirstOrDefault(),
                };
            }

            if (errorCodename != null)
            {
                var errorCodes = GetErrorsList(inputRecord);

                // An unknown code yields null here, which CheckErrorTypeAsync then treats as a
                // schedule error.
                var currentErrorModel = errorCodes.FirstOrDefault(x => x.ErrorCodename == errorCodename);

                action = await CheckErrorTypeAsync(currentErrorModel, errorCodes);
            }

            return action;
        }

        public async Task<PvrErrorAction> HandlePvrDeleteErrorAsync(bool fullFail, InputRecord inputRecord)
        {
            var errorCodes = GetErrorsList(inputRecord);

            // fullFail chooses "delete_error", whose message includes the record details;
            // otherwise "delete_one_error" is used. inputRecord must not be null, since
            // GetErrorsList reads its fields.
            var currentErrorModel = fullFail ? errorCodes.FirstOrDefault(x => x.ErrorCodename == "delete_error") : errorCodes.FirstOrDefault(x => x.ErrorCodename == "delete_one_error");

            var action = await ShowDisplayAlertAsync(currentErrorModel);

            return action;
        }

        /// <summary>
        /// Builds the list fresh on each call, resolving every label through stringService, so the
        /// text always follows the current strings and the given record.
        /// </summary>
        private List<PvrErrorModel> GetErrorsList(InputRecord inputRecord)
        {
            // The conflict and delete_error messages pass title, time and channel to Format as one
            // tuple, in that order. Entries with an empty OK label are the ones shown through the
            // one-button path.
            var errorCodes = new List<PvrErrorModel>
            {
                new PvrErrorModel
                {
                    ErrorCodename = "channel_unpublished_error",
                    ErrorTitle = stringService.Format("sdk.generalRecordingErrorLabel"),
                    ErrorMessage = stringService.Format("sdk.channelUnpublishedError"),
                    ButtonOkLabel = string.Empty,
                    ButtonCancelLabel = stringService.Format("sdk.cancel")
                },

                new PvrErrorModel
                {
                    ErrorCodename = "not_found_local_pvr_recording_device",
                    ErrorTitle = stringService.Format("sdk.generalRecordingErrorLabel"),
                    ErrorMessage = stringService.Format("sdk.notFoundLocalPvrRecordingDevice"),
                    ButtonOkLabel = string.Empty,
                    ButtonCancelLabel = stringService.Format("sdk.cancel")
                },

                new PvrErrorModel
                {
                    ErrorCodename = "local_pvr_recordings_conflict",
                    ErrorTitle = stringService.Format("sdk.localPvrRecordingsConflictLabel"),
                    ErrorMessage = stringService.Format("sdk.localPvrRecordingsConflict", (inputRecord.Title, inputRecord.Time, inputRecord.Channel)),
                    ButtonOkLabel = stringService.Format("sdk.overrideRecord"),
                    ButtonCancelLabel = stringService.Format("sdk.dontChangeRecord")
                },

                new PvrErrorModel
                {
                    ErrorCodename = "schedule_recording_error",
                    ErrorTitle = stringService.Format("sdk.generalRecordingErrorLabel"),
                    ErrorMessage = stringService.Format("sdk.scheduleRecordingError"),
                    ButtonOkLabel = stringService.Format("sdk.repeatRequest"),
                    ButtonCancelLabel = stringService.Format("sdk.cancel")
                },

                new PvrErrorModel
                {
                    ErrorCodename = "delete_one_error",
                    ErrorTitle = stringService.Format("sdk.cancelRequestErrorLabel"),
                    ErrorMessage = stringService.Format("sdk.cancelRequestOneError"),
                    ButtonOkLabel = stringService.Format("sdk.repeatRequest"),
                    ButtonCancelLabel = stringService.Format("sdk.cancel")
                },

                new PvrErrorModel
                {
                    ErrorCodename = "delete_error",
                    ErrorTitle = stringService.Format("sdk.cancelRequestErrorLabel"),
                    ErrorMessage = stringService.Format("sdk.cancelRequestError", (inputRecord.Title, inputRecord.Time, inputRecord.Channel)),
                    ButtonOkLabel = stringService.Format("sdk.repeatRequest"),
                    ButtonCancelLabel = stringService.Format("sdk.cancel")
                },
            };

            return errorCodes;
        }

        private async Task<PvrErrorAction> ShowDisplayAlertAsync(PvrErrorModel errorModel)
        {
            var action = PvrErrorAction.ErrorAppeared;

            // DisplayAlertAsync returning true is taken as the confirm button; any other answer
            // leaves the result at ErrorAppeared.
            if (await alertService.DisplayAlertAsync(errorModel.ErrorTitle, errorModel.ErrorMessage, errorModel.ButtonOkLabel, errorModel.ButtonCancelLabel))
            {
                // The schedule error and both delete errors map confirm to RepeatRequest; any
                // other model reaching this point, which from CheckErrorTypeAsync is the conflict,
                // maps to OverrideRecord.
                var isErrorGood = (errorModel.ErrorCodename == "schedule_recording_error" || errorModel.ErrorCodename == "delete_error" || errorModel.ErrorCodename == "delete_one_error");

                action = isErrorGood ? PvrErrorAction.RepeatRequest : PvrErrorAction.OverrideRecord;
            }

            return action;
        }

        private async Task<PvrErrorAction> CheckErrorTypeAsync(PvrErrorModel errorModel, List<PvrErrorModel> errorCodes)
        {
            PvrErrorAction action;

            if (errorModel != null)
            {
                // Only these two codes get a two-button choice. Every other known code shows a
                // one-button alert with the cancel label and always returns ErrorAppeared.
                if (errorModel.ErrorCodename == "schedule_recording_error" || errorModel.ErrorCodename == "local_pvr_recordings_conflict")
                {
                    action = await ShowDisplayAlertAsync(errorModel);
                }
                else
                {
                    await this.alertService.DisplayAlertAsync(errorModel.ErrorTitle, errorModel.ErrorMessage, errorModel.ButtonCancelLabel);

                    action = PvrErrorAction.ErrorAppeared;
                }
            }
            else
            {
                // Unknown codes fall back to the schedule error model, so the user still gets a
                // repeat choice.
                errorModel = errorCodes.FirstOrDefault(x => x.ErrorCodename == "schedule_recording_error");

                action = await ShowDisplayAlertAsync(errorModel);
            }

            return action;
        }
    }
}
