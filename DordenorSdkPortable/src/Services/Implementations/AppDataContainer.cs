using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    /// <summary>
    /// Holds app data
    /// </summary>
    public class AppDataContainer : IAppDataContainer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AppDataContainer"/> class.
        /// </summary>
        /// <param name="appData"></param>
        public AppDataContainer(AppData appData)
        {
            Data = appData;
        }

        /// <summary>
        /// App Data
        /// </summary>
        public AppData Data { get; }
    }

    /// <summary>
    /// Holds app data
    /// </summary>
    public class AppDataContainer<T> : IAppDataContainer<T>
        where T : AppData
    {
        public AppDataContainer(AppData appData)
        {
            Data = appData as T;
        }

        /// <summary>
        /// App Data
        /// </summary>
        public T Data { get; set; }
    }
}
