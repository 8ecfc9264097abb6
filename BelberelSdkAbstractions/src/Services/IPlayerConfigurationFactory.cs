/*
 * Exposes a read-only IPlayerConfiguration, so consumers can read the configuration but not
 * replace it through this interface.
 */
using Belberel.Sdk.Abstractions.Infrastructure;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerConfigurationFactory
    {
        IPlayerConfiguration PlayerConfiguration { get; }
    }
}
