using Autofac;
using Dordenor.Common;
using Dordenor.Common.Messages;
using Dordenor.Sdk.Abstractions.AppStart;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    /// <summary>
    /// Implements logic of bootstrapping configuration.
    /// </summary>
    public class BootstrapConfigurationManager : IBootstrapConfigurationManager
    {
        /// <summary>
        /// Response handler
        /// </summary>
        protected readonly IResponseHandler responseHandler;

        /// <summary>
        /// Settings manager
        /// </summary>
        protected readonly ISettingsManager settingsManager;

        /// <summary>
        /// Common api service
        /// </summary>
        protected readonly ICommonApiService commonApiService;

        /// <summary>
        /// Parent scope
        /// </summary>
        protected readonly ILifetimeScope scope;
        protected readonly IBootstrapData bootstrapData;

        /// <summary>
        /// Initializes a new instance of the <see cref="BootstrapConfigurationManager"/> class.
        /// </summary>
        /// <param name="responseHandler">Response handler</param>
        /// <param name="settingsManager">Settings manager</param>
        /// <param name="commonApiService">Common api service</param>
        /// <param name="scope">Parent scope</param>
        public BootstrapConfigurationManager(IResponseHandler responseHandler, ISettingsManager settingsManager, ICommonApiService commonApiService, ILifetimeScope scope)
        {
            this.responseHandler = responseHandler;
            this.settingsManager = settingsManager;
            this.commonApiService = commonApiService;
            this.scope = scope;
            bootstrapData = this.scope.ResolveOptional<IBootstrapData>();
        }

        /// <summary>
        /// Receives settings from the server and registers app configuration
        /// </summary>
        /// <param name="configurationKeys">Configuration keys to get</param>
        /// <returns>Task</returns>
        public virtual async Task GetAndRegisterConfigurationAsync(List<string> configurationKeys)
        {
            configurationKeys = configurationKeys
                                     .Where(s => !string.IsNullOrWhiteSpace(s))
                                     .Distinct()
                                     .ToList();

            if (configurationKeys.Any())
            {
                var response = await commonApiService.GetConfigurationAsync(new GetSettingsArgs
                {
                    Settings = configurationKeys
                                     .Where(s => !string.IsNullOrWhiteSpace(s))
                                     .Distinct()
                                     .ToList()
                }).ConfigureAwait(false);

                await responseHandler.HandleAsync(response, () =>
                {
                    settingsManager.SetSettings((Dictionary<string, object>)response.ApiResponse.Settings);
                });
            }

            if (bootstrapData != null)
            {
                bootstrapData.CheckVersionData = new CheckVersionData() { Action = CheckVersionAction.None };
                bootstrapData.IsDeviceAllowed = true;
            }
        }
    }
}
