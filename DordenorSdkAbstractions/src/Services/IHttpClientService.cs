/*
 * Sends API requests to the backend and wraps their answers.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dordenor.Common;
using Dordenor.Sdk.Abstractions.Data;
using Newtonsoft.Json;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IHttpClientService
    {
        string ApiBaseUrl { get; }

        string ApiVersion { get; }

        void SetApiBaseUrl(string apiBaseUrl, string apiVersion);

        void SetTimeout(TimeSpan timeout);

        Task<ApiResponseWrapper<TOut>> DoPostAsync<TArgs, TOut>(ApiRequestData<TArgs> requestData) where TOut : ServiceResponse;

        Task<ApiResponseWrapper<TOut>> DoGetAsync<TArgs, TOut>(ApiRequestData<TArgs> requestData) where TOut : ServiceResponse;

        Task<ApiResponseWrapper<TOut>> DoSendRequestAsync<TOut>(HttpRequestMessage reqMsg, Guid requestId, bool allowRepeat, CancellationToken? cancellationToken = null) where TOut : ServiceResponse;

        Task<ApiResponseWrapper<TOut>> DoSendRequestAsync<TOut>(HttpRequestMessage reqMsg, Guid requestId, bool allowRepeat, JsonSerializerSettings jsonSerializerSettings, CancellationToken? cancellationToken = null) where TOut : ServiceResponse;
    }
}
