/*
 * A controller told when the app goes to sleep and resumes.
 */
namespace Dordenor.Sdk.XF.Controllers
{
    public interface IControllerState
    {
        void OnResume();

        void OnSleep();
    }
}
