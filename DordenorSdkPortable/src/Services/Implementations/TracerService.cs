/*
 * Collects traces in memory, each stamped with the local time when it is added. It renders them as
 * semicolon-separated text with a header line, oldest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class TracerService : ITracerService
    {
        public IList<Trace> Traces { get; } = new List<Trace>();

        public void AddTrace(int hashCode, string info)
        {
            this.AddTrace(hashCode, info, false);
        }

        public void AddTrace(int hashCode, string info, bool debug)
        {
            this.Traces.Add(new Trace() { HashCode = hashCode, TimeStamp = DateTime.Now, Info = info });
        }

        public string ToFileFormat()
        {
            var builder = new System.Text.StringBuilder();
            builder.AppendLine("timestamp; hashcode; info");
            // OrderBy is stable, so traces sharing a timestamp keep their insertion order.
            foreach (var trace in this.Traces.OrderBy(t => t.TimeStamp))
            {
                // Only hours through milliseconds are printed, without the date.
                builder.AppendLine($"{trace.TimeStamp.ToString("HH:mm:ss.fff")}; {trace.HashCode}; {trace.Info}");
            }

            return builder.ToString();
        }

        public void Clear()
        {
            // Empties the same list that Traces exposes, so callers holding that reference see it
            // cleared.
            this.Traces.Clear();
        }
    }    
}
