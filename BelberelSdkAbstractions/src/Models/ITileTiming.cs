/*
 * Read-only start and stop of a tile as DateTimeOffset values.
 */
using System;

namespace Belberel.Sdk.Abstractions.Models
{
    public interface ITileTiming
    {
        DateTimeOffset Start { get; }

        DateTimeOffset Stop { get; }
    }
}
