/*
 * The refresh timer of a controller, driven by the page that shows it.
 */
namespace Dordenor.Sdk.XF.Controllers
{
    public interface IBaseControllerInternal
    {
        void InitializeTimer();

        void StartTimer();

        void StopTimer();
    }
}
