/*
 * One trace entry: the object's hash code, when it was taken and what it says.
 */
using System;

namespace Dordenor.Sdk.Abstractions.Data
{
    public class Trace
    {
        public int HashCode { get; set; }

        public DateTime TimeStamp { get; set; }

        public string Info { get; set; }
    }
}
