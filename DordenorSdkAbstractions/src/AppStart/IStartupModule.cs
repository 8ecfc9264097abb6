/*
 * An Autofac module of an SDK part with what it brings to start-up: strings, setting keys and a start action.
 */
using System.Threading.Tasks;
using Autofac;
using Autofac.Core;
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Abstractions.AppStart
{
    public interface IStartupModule : IModule
    {
        string ModuleName { get; }

        string[] ConfigurationSettingsKeys { get; }

        StringFileDefinition[] StringFilesDefinitions { get; }

        Task OnModuleStartActionAsync(ILifetimeScope scope);
    }
}
