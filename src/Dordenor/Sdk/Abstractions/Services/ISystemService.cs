/*
 * Lets shared code ask the platform to close the app.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ISystemService
    {
        void CloseApp();
    }
}
