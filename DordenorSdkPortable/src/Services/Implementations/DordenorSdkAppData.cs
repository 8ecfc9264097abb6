/*
 * The data the Dordenor SDK keeps while the app runs: which crash reports are sent, Info and Error ones until the user profile says otherwise.
 */
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class DordenorSdkAppData : AppData
    {
        public SentryLevelLogging SentryLevelLogging { get; set; } = SentryLevelLogging.InfoAndError;
    }
}
