/*
 * Extends the plugin's IDeviceInfo with root state, battery level, an OS version check, CPU
 * architecture and memory sizes; Program calls Initialize before reading Model.
 */
using Plugin.DeviceInfo.Abstractions;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IExtendedDeviceInfo : IDeviceInfo
    {
        void Initialize();

        bool IsRooted { get; }

        int BatteryLevel { get; }

        bool IsIos10OrAbove { get; }

        string Architecture { get; }

        long MemorySize { get; }

        long FreeMemory { get; }

        long UsableMemory { get; }
    }
}
