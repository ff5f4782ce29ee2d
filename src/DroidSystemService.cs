/*
 * Ends the app by killing its own process at once, without finishing its activities first.
 */
using Android.OS;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidSystemService : ISystemService
    {
        public void CloseApp()
        {
            int pid = Process.MyPid();
            Process.KillProcess(pid);
        }
    }
}
