// Replacement of Plugin.DeviceInfo (Xam.Plugin.DeviceInfo), which NuGet does not serve here: computes its
// values from the stand-in Android device.
using System;
using System.Reflection;
using Android.OS;
using Android.Util;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform
    {
        Android
    }

    public enum Idiom
    {
        Phone,
        Tablet
    }

    public interface IDeviceInfo
    {
        string DeviceName { get; }
        string Manufacturer { get; }
        string AppVersion { get; }
        string AppBuild { get; }
        bool IsDevice { get; }
        string Id { get; }
        string Model { get; }
        Platform Platform { get; }
        Idiom Idiom { get; }
        string Version { get; }
        Version VersionNumber { get; }

        string GenerateAppId(bool usingPhoneId = false, string prefix = null, string suffix = null);
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
    }

    internal class DeviceInfoImplementation : IDeviceInfo
    {
        /// <summary>
        /// A new random 16-hex-digit id is made in each process; the plugin reads the device's
        /// Android ID, which persists across runs.
        /// </summary>
        private static readonly string DeviceId = Guid.NewGuid().ToString("N").Substring(0, 16);

        private static System.Version AppAssemblyVersion => Assembly.GetEntryAssembly()?.GetName().Version ?? new System.Version();

        public string DeviceName => Build.Model;
        public string Manufacturer => Build.Manufacturer;
        /// <summary>
        /// The plugin reads the package's version name and version code instead.
        /// </summary>
        public string AppVersion => AppAssemblyVersion.ToString();
        public string AppBuild => AppAssemblyVersion.Revision.ToString();
        public bool IsDevice => !Build.Model.Contains("sdk") && !Build.Model.Contains("Emulator");
        public string Id => DeviceId;
        public string Model => Build.Model;
        public Platform Platform => Platform.Android;
        public string Version => Build.VERSION.Release;
        public System.Version VersionNumber => System.Version.Parse(Version.Contains('.') ? Version : Version + ".0");

        /// <summary>Tablet when the smallest side of the screen is at least 600 dp.</summary>
        public Idiom Idiom
        {
            get
            {
                DisplayMetrics metrics = Android.Content.Res.Resources.System.DisplayMetrics;
                return Math.Min(metrics.WidthPixels, metrics.HeightPixels) / metrics.Density >= 600 ? Idiom.Tablet : Idiom.Phone;
            }
        }

        public string GenerateAppId(bool usingPhoneId = false, string prefix = null, string suffix = null) =>
            prefix + (usingPhoneId ? Id : Guid.NewGuid().ToString("N")) + suffix;
    }
}
