/*
 * Downloads the backend settings under the given keys and registers them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IBootstrapConfigurationManager
    {
        Task GetAndRegisterConfigurationAsync(List<string> configurationKeys);
    }
}
