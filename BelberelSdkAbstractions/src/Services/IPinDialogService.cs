using Belberel.Sdk.Abstractions.Models.RestrictedContent;
using System;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPinDialogService
    {
        /// <summary>
        /// Displays PIN dialog to validate user.
        /// </summary>
        /// <param name="title">Title of pin dialog</param>
        /// <param name="message">Message of pin dialog</param>
        /// <param name="okButtonText">Accpet text of pin dialog</param>
        /// <param name="cancelButtonText">Cancel text of pin dialog</param>
        /// <param name="placeholder">Placeholder text in pin dialog</param>
        /// <param name="actionOnSuccess">Callback action fired when pin is succesfuly validated</param>
        /// <param name="actionOnError">Callback action fired when error occured during validation</param>
        /// <param name="actionOnCancel">Callback action fired when user dismissed dialog</param>
        /// <param name="repeatOnError">Deciding if validation process shoud repeate on wrong pin</param>
        Task<bool> DisplayDialogAsync(string title, string message, string okButtonText, string cancelButtonText, string placeholder,
            Func<Task> actionOnSuccess,
            Func<Task> actionOnError,
            Func<Task> actionOnCancel,
            bool repeatOnError);

        /// <summary>
        /// Displays PIN dialog to validate user.
        /// </summary>
        /// <param name="title">Title of pin dialog</param>
        /// <param name="restrictedContentModel">Restricted Content Model</param>
        /// <param name="placeholder">Placeholder text in pin dialog</param>
        /// <param name="actionOnSuccess">Callback action fired when pin is succesfuly validated</param>
        /// <param name="actionOnError">Callback action fired when error occured during validation</param>
        /// <param name="actionOnCancel">Callback action fired when user dismissed dialog</param>
        /// <param name="repeatOnError">Deciding if validation process shoud repeate on wrong pin</param>
        Task<bool> DisplayDialogAsync(string title, IRestrictedContent restrictedContentModel, string placeholder,
            Func<Task> actionOnSuccess,
            Func<Task> actionOnError,
            Func<Task> actionOnCancel,
            bool repeatOnError);
    }
}
