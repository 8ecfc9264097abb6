/*
 * Holds one SDK part's app data; start code may set it.
 */
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IAppDataContainer<T>
        where T : AppData
    {
        T Data { get; set; }
    }
}
