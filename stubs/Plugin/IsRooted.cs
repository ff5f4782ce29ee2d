// Replacement of Plugin.IsRooted, which NuGet does not serve here: runs its checks against the stand-in
// Android device.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Plugin.IsRooted
{
    public class Root
    {
        private static readonly string[] SuPaths = { "/system/bin/su", "/system/xbin/su", "/sbin/su", "/data/local/bin/su", "/data/local/xbin/su" };

        /// <summary>Stand-in setting: the paths of the files on the device.</summary>
        public static ISet<string> DeviceFiles { get; } = new HashSet<string>();

        /// <summary>True when any check that is turned on finds a sign of root.</summary>
        public bool IsDeviceRooted(bool checkBuildTags, bool checkSuperuserApk, bool checkSuBinary, bool checkBusybox, Context context) =>
            checkBuildTags && Build.Tags != null && Build.Tags.Contains("test-keys")
            || checkSuperuserApk && DeviceFiles.Contains("/system/app/Superuser.apk")
            || checkSuBinary && SuPaths.Any(DeviceFiles.Contains)
            || checkBusybox && DeviceFiles.Contains("/system/xbin/busybox");
    }
}
