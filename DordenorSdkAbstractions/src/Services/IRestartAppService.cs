/*
 * Restarts the app.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IRestartAppService
    {
        void RestartApp();
    }
}
