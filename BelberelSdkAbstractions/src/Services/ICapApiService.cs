/*
 * CAP ping client whose base URL and timeout are set-only properties, so callers cannot read them
 * back.
 */
using System;
using System.Threading.Tasks;
using Dordenor.ContentAccessProvider.Messages;
using Dordenor.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface ICapApiService
    {
        string CapBaseUrl { set; }

        TimeSpan CapTimeout { set; }

        Task<ApiResponseWrapper<PingResponse>> PingAsync(PingArgs args);
    }
}
