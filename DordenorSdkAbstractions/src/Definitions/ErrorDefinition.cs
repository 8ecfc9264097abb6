/*
 * One known error: its code, the string key of its message, its backend and platform codes and what came with it.
 */
using System;

namespace Dordenor.Sdk.Abstractions.Definitions
{
    public class ErrorDefinition
    {
        public ErrorDefinition(Enum code, string stringKey)
        {
            this.Code = code;
            this.StringKey = stringKey;
        }

        public Enum Code { get; }

        public string StringKey { get; }

        public string BackendCode { get; set; }

        public string AndroidNativeCode { get; set; }

        public string IosNativeCode { get; set; }

        public string LogId { get; set; }

        public ErrorType ErrorType { get; set; }

        public object AdditionalData { get; set; }

        public ErrorDefinition Clone() => (ErrorDefinition)this.MemberwiseClone();
    }
}
