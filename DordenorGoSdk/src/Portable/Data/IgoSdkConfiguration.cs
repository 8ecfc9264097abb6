/*
 * Configuration of the DordenorGo layer kept while the app runs.
 */
using Dordenor.Sdk.Abstractions.Data;

namespace DordenorGo.Sdk.Portable.Data
{
    public class IgoSdkConfiguration : AppConfiguration
    {
    }
}
