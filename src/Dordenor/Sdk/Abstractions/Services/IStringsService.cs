namespace Dordenor.Sdk.Abstractions.Services
{
    /// <summary>
    /// Implemented by the app, which hands it in.
    /// </summary>
    public interface IStringsService
    {
        string Format(string key, object parameters);
    }
}
