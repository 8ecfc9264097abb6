/*
 * Holds the app data.
 */
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IAppDataContainer
    {
        AppData Data { get; }
    }
}
