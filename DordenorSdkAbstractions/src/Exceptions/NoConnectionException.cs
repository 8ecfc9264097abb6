/*
 * Thrown when a request is tried while the device has no internet connection.
 */
using System;

namespace Dordenor.Sdk.Abstractions.Exceptions
{
    public class NoConnectionException : Exception
    {
        public NoConnectionException()
            : base("No internet connection.")
        {
        }
    }
}
