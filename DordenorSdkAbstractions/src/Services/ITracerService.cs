/*
 * Collects timed traces and writes them out as text.
 */
using System.Collections.Generic;
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ITracerService
    {
        IList<Trace> Traces { get; }

        void AddTrace(int hashCode, string info);

        void AddTrace(int hashCode, string info, bool debug);

        string ToFileFormat();

        void Clear();
    }
}
