/*
 * Configuration of the DordenorGo layer kept while the app runs: the Belberel SDK's switches, which the app sets.
 */
using Belberel.Sdk.Portable.Data;

namespace DordenorGo.Sdk.Portable.Data
{
    public class IgoSdkConfiguration : BelberelSdkConfiguration
    {
    }
}
