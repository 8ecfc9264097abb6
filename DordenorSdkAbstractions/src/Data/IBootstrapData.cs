/*
 * What the start-up learnt from the backend: version check and whether this device may run the app.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public interface IBootstrapData
    {
        CheckVersionData CheckVersionData { get; set; }

        bool IsDeviceAllowed { get; set; }

        string CookiePolicyCodename { get; set; }
    }
}
