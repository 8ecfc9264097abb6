/*
 * Runs the success or error action for an API answer and handles expired sessions and failures.
 */
using System;
using System.Threading.Tasks;
using Dordenor.Common;
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IResponseHandler
    {
        Task HandleAsync<T>(ApiResponseWrapper<T> response, Func<Task> apiSuccessAction, Func<Task> apiErrorAction = null, Func<Task> responseErrorAction = null) where T : ServiceResponse;

        Task HandleAsync<T>(ApiResponseWrapper<T> response, Action apiSuccessAction, Action apiErrorAction = null, Action responseErrorAction = null) where T : ServiceResponse;

        string GetErrorMessageBaseOnResponse(ServiceResponse.ServiceResult serviceResult, string errorMessage = null);
    }
}
