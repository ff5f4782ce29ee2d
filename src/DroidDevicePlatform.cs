/*
 * Reports "android" as the platform codename; the value is a constant and never depends on the
 * device.
 */
using Android.OS;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidDevicePlatform : IDevicePlatform
    {
        public string PlatformCodename
        {
            get { return "android"; }
        }
    }
}
