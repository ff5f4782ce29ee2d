/*
 * Android DRM facts: the Widevine security level and the names of available DRM engines.
 */
namespace Dordenor.Sdk.Lib.Droid.Infrastructure
{
    public interface IDroidDrmDeviceInfo
    {
        string WidevineSecurityLevel { get; }

        string[] DrmEngines { get; }
    }
}
