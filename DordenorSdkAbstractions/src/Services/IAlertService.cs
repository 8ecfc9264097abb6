/*
 * Shows alert dialogs to the user.
 */
using System;
using System.Threading.Tasks;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IAlertService
    {
        Task DisplayAlertAsync(string title, string message, string cancel);

        Task<bool> DisplayAlertAsync(string title, string message, string ok, string cancel);

        Task DisplayAlertAsync(string title, string message, string negativeText, string positiveText, Action negativeAction, Action positiveAction);
    }
}
