/*
 * Handles an error by code, by backend code or by platform code.
 */
using System;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Definitions;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IErrorHandler
    {
        Task HandleAsync(Enum code, object exception, ErrorType errorType = ErrorType.Unknown);

        Task HandleAsync(Enum code, object exception, object additionalData, ErrorType errorType = ErrorType.Unknown);

        Task HandleBackendErrorAsync(string backendCode, object exception, string logId);

        Task HandleBackendErrorAsync(string backendCode, object exception, string logId, object additionalData);

        Task HandleNativeErrorAsync(string nativeCode, object exception);

        Task HandleNativeErrorAsync(string nativeCode, object exception, object additionalData);
    }
}
