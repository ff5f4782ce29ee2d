/*
 * Turns a database file name into its full path on the platform.
 */
namespace Dordenor.Sdk.Portable.Services
{
    public interface ISqLiteService
    {
        string GetDbFilePath(string filename);
    }
}
