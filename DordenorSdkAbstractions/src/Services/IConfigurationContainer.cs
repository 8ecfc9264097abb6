/*
 * Holds the app configuration.
 */
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IConfigurationContainer
    {
        AppConfiguration Configuration { get; }
    }
}
