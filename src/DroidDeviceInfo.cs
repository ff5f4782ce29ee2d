/*
 * Supplies device details. Initialize copies a snapshot from the DeviceInfo plugin and runs a root
 * check once. Battery, architecture and memory values are read live on each access, and the DRM
 * values are fetched lazily and cached. The properties that Initialize sets keep their defaults
 * (null, false) until it has been called, and the memory totals report 0 when no activity is
 * current.
 */
using Android.App;
using Android.Content;
using Android.Drm;
using Android.Media;
using Android.OS;
using Dordenor.Sdk.Abstractions.Services;
using Java.Lang;
using Java.Util;
using Math = Java.Lang.Math;
using Plugin.DeviceInfo;
using Plugin.DeviceInfo.Abstractions;
using Plugin.IsRooted;
using Dordenor.Sdk.Lib.Droid.Infrastructure;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidDeviceInfo : IExtendedDeviceInfo, IDeviceInfo, IDroidDrmDeviceInfo
    {
        #region DRM

        private string widevineSecurityLevel;
        private string[] drmEngines;

        #endregion

        public void Initialize()
        {
            DeviceName = CrossDeviceInfo.Current.DeviceName;
            Manufacturer = CrossDeviceInfo.Current.Manufacturer;
            AppVersion = CrossDeviceInfo.Current.AppVersion;
            AppBuild = CrossDeviceInfo.Current.AppBuild;
            IsDevice = CrossDeviceInfo.Current.IsDevice;
            Id = CrossDeviceInfo.Current.Id;
            // Model joins Build.Manufacturer and the plugin's model, separated by one space.
            Model = $"{Build.Manufacturer} {CrossDeviceInfo.Current.Model}";
            Platform = CrossDeviceInfo.Current.Platform;
            Idiom = CrossDeviceInfo.Current.Idiom;
            Version = CrossDeviceInfo.Current.Version;
            VersionNumber = CrossDeviceInfo.Current.VersionNumber;

            Root root = new Root();
            // Runs once per Initialize call; the result is stored and not refreshed.
            IsRooted = root.IsDeviceRooted(true, true, true, true, Application.Context);
        }

        public string DeviceName { get; private set; }
        public string Manufacturer { get; private set; }
        public string AppVersion { get; private set; }
        public string AppBuild { get; private set; }
        public bool IsDevice { get; private set; }
        public string Id { get; private set; }
        public bool IsRooted { get; private set; }
        public string Model { get; private set; }
        public Platform Platform { get; private set; }
        public Idiom Idiom { get; private set; }
        public string Version { get; private set; }
        public System.Version VersionNumber { get; private set; }

        public string GenerateAppId(bool usingPhoneId = false, string prefix = null, string suffix = null)
        {
            return CrossDeviceInfo.Current.GenerateAppId(usingPhoneId, prefix, suffix);
        }

        public int BatteryLevel
        {
            get
            {
                int level = -1;

                try
                {
                    using (var filter = new IntentFilter(Intent.ActionBatteryChanged))
                    {
                        // Registering a null receiver only returns the current sticky
                        // battery-changed intent without subscribing; the using block disposes it.
                        using (Intent battery = Application.Context.RegisterReceiver(null, filter))
                        {
                            int rawLevel = battery.GetIntExtra("level", -1);
                            int scale = battery.GetIntExtra("scale", -1);
                            // Percentage from level and scale, rounded down: a level of 37 on a
                            // scale of 50 gives floor(74.0) = 74.
                            level = (int)System.Math.Floor(rawLevel * 100D / scale);
                        }
                    }
                }
                catch
                {
                }

                // Stays -1 when reading the battery intent throws, for example when no intent is
                // returned.
                return level;
            }
        }

        public bool IsIos10OrAbove
        {
            // Always false on this platform.
            get { return false; }
        }

        public string Architecture
        {
            // The JVM os.arch system property, read on each access.
            get { return JavaSystem.GetProperty("os.arch"); }
        }

        public long MemorySize
        {
            // Total device memory from ActivityManager, or 0 when no activity is current.
            get { return this.MemoryInfo?.TotalMem ?? 0; }
        }

        public long FreeMemory
        {
            // Available memory, with the same 0 fallback.
            get { return this.MemoryInfo?.AvailMem ?? 0; }
        }

        public long UsableMemory
        {
            // The runtime's current heap size for this process, not device memory.
            get { return Runtime.GetRuntime().TotalMemory(); }
        }

        /// <summary>
        /// Returns the current Widevine security level.
        /// </summary>
        public string WidevineSecurityLevel
        {
            get
            {
                // Fetched only while the cached value is blank and the API level is at least 18;
                // below that level it stays null, and a blank or failed fetch is retried on the
                // next read.
                if (string.IsNullOrWhiteSpace(widevineSecurityLevel) && Build.VERSION.SdkInt >= BuildVersionCodes.JellyBeanMr2)
                {
                    try
                    {
                        var schemeHigh = -1301668207276963122L;
                        var schemeLow = 0xA3C827DCD51D21EDL;
                        // unchecked lets the unsigned hex literal be reinterpreted as a signed
                        // long to build the scheme UUID.
                        MediaDrm mediaDrm = new MediaDrm(new UUID(schemeHigh, unchecked((long)schemeLow)));
                        widevineSecurityLevel = mediaDrm.GetPropertyString("securityLevel");
                        // The MediaDrm session is released as soon as the property has been read.
                        mediaDrm.Release();
                    }
                    catch (System.Exception)
                    {
                        // do nothing
                    }
                }

                return widevineSecurityLevel;
            }
        }

        /// <summary>
        /// Returns the available DRM engines.
        /// </summary>
        public string[] DrmEngines
        {
            get
            {
                // Queried once and cached; a null result from the client leads to another query on
                // the next read.
                if (drmEngines == null)
                {
                    DrmManagerClient drmManagerClient = new DrmManagerClient(Application.Context);
                    drmEngines = drmManagerClient.GetAvailableDrmEngines();
                }

                return drmEngines;
            }
        }

        #region Android only features

        /// <summary>
        /// Builds a fresh MemoryInfo on each read, so every memory property reflects the current
        /// state.
        /// </summary>
        private ActivityManager.MemoryInfo MemoryInfo
        {
            get
            {
                ActivityManager.MemoryInfo mi = null;
                // Without a current activity there is no ActivityManager either.
                var activityManager = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity?.GetSystemService(Context.ActivityService) as ActivityManager;
                if (activityManager != null)
                {
                    mi = new ActivityManager.MemoryInfo();
                    activityManager.GetMemoryInfo(mi);
                }

                return mi;
            }
        }

        #endregion
    }
}
