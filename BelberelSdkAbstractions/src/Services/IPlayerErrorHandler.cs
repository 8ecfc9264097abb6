/*
 * Declares player error handling: formatting error strings from API codes or from PlayerError
 * values with keys, and showing errors asynchronously, including custom alerts with OK and cancel
 * buttons.
 */
using System;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerErrorHandler
    {
        /// <summary>
        /// ActionOnError and OnErrorAlertClosed are settable callbacks, so any consumer holding
        /// this handler can replace them.
        /// </summary>
        Action ActionOnError { get; set; }
        Func<Task> OnErrorAlertClosed { get; set; }
        /// <summary>
        /// Takes a numeric code, unlike the overloads that take a PlayerError.
        /// </summary>
        string FormatApiErrorString(int errorCode);
        string FormatErrorString(PlayerError playerError, string key);
        string FormatErrorString(PlayerError playerError, string key, object formatData);
        /// <summary>
        /// The two overloads differ only in callback type: async Func&lt;Task&gt; here, synchronous
        /// Action below; titleKey is optional and defaults to null in both.
        /// </summary>
        Task HandleCustomErrorAsync(string errorMessage, string okButtonKey, string cancelButtonKey, Func<Task> okActionAsync, Func<Task> cancelActionAsync, string titleKey = null);
        Task HandleCustomErrorAsync(string errorMessage, string okButtonKey, string cancelButtonKey, Action okAction, Action cancelAction, string titleKey = null);
        Task HandleErrorAsync(PlayerError playerErrorType);
        /// <summary>
        /// This overload passes extra untyped data alongside the error type.
        /// </summary>
        Task HandleErrorAsync(PlayerError playerErrorType, object dataObject);
    }
}
