/*
 * Closes the app by killing its own process at once, without the normal activity lifecycle
 * teardown.
 */
using Android.OS;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidSystemService : ISystemService
    {
        public void CloseApp()
        {
            Process.KillProcess(Process.MyPid());
        }
    }
}
