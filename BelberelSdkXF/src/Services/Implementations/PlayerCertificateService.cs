/*
 * Reads the FairPlay certificate from the settings manager on every call, without caching. The
 * setting key marks the value as base64 text, and it is returned exactly as stored.
 */
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.XF.Services.Implementations
{
    public class PlayerCertificateService : IPlayerCertificateService
    {
        private readonly ISettingsManager settingsManager;

        public PlayerCertificateService(ISettingsManager settingsManager)
        {
            this.settingsManager = settingsManager;
        }

        public string GetFairPlayCertificate()
        {
            return settingsManager.GetSetting<string>("Video.Protection.General.FairPlayCertificateBase64");
        }
    }
}
