/*
 * Chooses a short or long display time for a toast.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public enum ToastLength
    {
        Short,
        Long
    }
}
