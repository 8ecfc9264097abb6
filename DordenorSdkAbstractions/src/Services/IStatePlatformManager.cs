/*
 * Platform work when the app sleeps and resumes.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IStatePlatformManager
    {
        void OnResume();

        void OnSleep();
    }
}
