/*
 * Names the running platform with a codename string.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IDevicePlatform
    {
        string PlatformCodename { get; }
    }
}
