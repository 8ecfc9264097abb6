/*
 * Throws a TException, built through its constructor that takes one string, with the given message
 * whenever the precondition is false.
 */
using System;

namespace Dordenor.Sdk.Portable.Logging
{
    public class Contract
    {
        public static void Requires<TException>(bool predicate, string message) where TException : Exception, new()
        {
            if (!predicate)
            {
                throw (TException)Activator.CreateInstance(typeof(TException), new object[] { message });
            }
        }
    }
}
