using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    /// <summary>
    /// Holds widget configuration
    /// </summary>
    public class ConfigurationContainer : IConfigurationContainer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationContainer"/> class.
        /// </summary>
        /// <param name="appConfiguration">App configuration</param>
        public ConfigurationContainer(AppConfiguration appConfiguration)
        {
            Configuration = appConfiguration;
        }

        /// <summary>
        /// Configuration
        /// </summary>
        public AppConfiguration Configuration { get; }
    }

    /// <summary>
    /// Holds widget configuration
    /// </summary>
    public class ConfigurationContainer<T> : IConfigurationContainer<T>
        where T : AppConfiguration
    {
        public ConfigurationContainer(AppConfiguration appConfiguration)
        {
            Configuration = appConfiguration as T;
        }

        /// <summary>
        /// Configuration
        /// </summary>
        public T Configuration { get; set; }
    }
}
