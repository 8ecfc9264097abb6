/*
 * Declares asynchronous handling of a list of user message results.
 */
using Dordenor.Belberel.User.Contracts.Messages;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface INotificationMessageService
    {
        Task HandleMessagesAsync(List<MessageResult> messages);
    }
}
