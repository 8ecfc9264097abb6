// Stand-in for the backend's Dordenor.Belberel.User.Contracts.Messages contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Belberel.User.Contracts.Messages
{
    public class GetUserMessagesArgs
    {
        public bool IncludeRead { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetUserMessagesResponse : Dordenor.Common.ServiceResponse
    {
        public List<MessageResult> Messages { get; set; }
    }

    public class MarkAsReadArgs
    {
        public List<int> MessagesIds { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class MarkAsReadResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class MessageResult
    {
        public int Id { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public string LinkText { get; set; }

        public string LinkUrl { get; set; }

        public string ImageUrl { get; set; }
    }

    public class SetUserPinCodeArgs
    {
        public string Pin { get; set; }

        public string Token { get; set; }
    }

    public class SetUserPinCodeResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class UpdateUserPinCodeArgs
    {
        public string OldPin { get; set; }

        public string NewPin { get; set; }

        public string Token { get; set; }
    }

    public class UpdateUserPinCodeResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class ValidateUserPinCodeArgs
    {
        public string Pin { get; set; }

        public string Token { get; set; }
    }

    public class ValidateUserPinCodeResponse : Dordenor.Common.ServiceResponse
    {
    }
}
