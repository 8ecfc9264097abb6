/*
 * A backend answer that reported failure, with its code and message codename.
 */
using System;

namespace Dordenor.Sdk.Abstractions.Exceptions
{
    public class BackendApiException : Exception
    {
        public BackendApiException(int code, string messageCodename)
            : base($"Backend error {code}: {messageCodename}")
        {
            this.Code = code;
            this.MessageCodename = messageCodename;
        }

        public int Code { get; }

        public string MessageCodename { get; }
    }
}
