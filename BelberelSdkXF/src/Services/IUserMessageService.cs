/*
 * Handles user messages: adding a pushed message, fetching messages with or without read ones, and
 * marking messages read by one id or a list of ids.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Belberel.User.Contracts.Messages;

namespace Belberel.Sdk.XF.Services
{
	public interface IUserMessageService
	{
		void AddPushUserMessage(MessageResult pushMessage);

		Task GetUserMessagesAndMarkAsReadAsync(List<MessageResult> profileMessages = null);

		Task<GetUserMessagesResponse> GetUserMessagesAsync(bool getReadMassages);

		Task<bool> SetMessagesAsReadAsync(int messageId);
		Task<bool> SetMessagesAsReadAsync(List<int> messagesIdsList);
	}
}
