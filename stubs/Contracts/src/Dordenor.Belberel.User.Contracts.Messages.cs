// Stand-in for the backend's Dordenor.Belberel.User.Contracts.Messages contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Belberel.User.Contracts.Messages
{
    public class GetUserMessagesArgs
    {
    }

    public class GetUserMessagesResponse
    {
    }

    public class MarkAsReadArgs
    {
    }

    public class MarkAsReadResponse
    {
    }

    public class MessageResult
    {
    }

    public class SetUserPinCodeArgs
    {
    }

    public class SetUserPinCodeResponse
    {
    }

    public class UpdateUserPinCodeArgs
    {
    }

    public class UpdateUserPinCodeResponse
    {
    }

    public class ValidateUserPinCodeArgs
    {
    }

    public class ValidateUserPinCodeResponse
    {
    }
}
