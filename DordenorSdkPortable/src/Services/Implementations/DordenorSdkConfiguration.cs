/*
 * The configuration the Dordenor SDK keeps while the app runs.
 */
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class DordenorSdkConfiguration : AppConfiguration
    {
    }
}
