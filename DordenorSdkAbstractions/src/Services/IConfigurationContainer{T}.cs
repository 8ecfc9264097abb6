/*
 * Holds one SDK part's configuration; start code may set it.
 */
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IConfigurationContainer<T>
        where T : AppConfiguration
    {
        T Configuration { get; set; }
    }
}
