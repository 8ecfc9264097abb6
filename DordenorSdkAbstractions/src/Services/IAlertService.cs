/*
 * Shows alert dialogs to the user.
 */
using System;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Helpers;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IAlertService
    {
        Task DisplayAlertAsync(string title, string message, string cancel);

        Task<bool> DisplayAlertAsync(string title, string message, string ok, string cancel);

        Task DisplayAlertAsync(string title, string message, string negativeText, string positiveText, Action negativeAction, Action positiveAction);

        Task<InputAlertResult> DisplayInputAlertAsync(string title, string message, string ok, string cancel, KeyboardType keyboardType);

        Task<InputAlertResult> DisplayInputAlertAsync(string title, string message, string ok, string cancel, KeyboardType keyboardType, string inputPlaceholder);
    }
}
