/*
 * Starts the SDK: builds the container from the modules and configures tiles and tag plugins.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Definitions;

namespace Dordenor.Sdk.Abstractions.AppStart
{
    public interface IBootstrap
    {
        Task ConfigureEngineAsync(AppSettings appSettings, params IStartupModule[] modulesToLoad);

        void ConfigureTiles(params ITilesConfiguration[] tilesProfiles);

        void RegisterTagPlugins(params ITagPlugin[] tagPlugins);
    }
}
