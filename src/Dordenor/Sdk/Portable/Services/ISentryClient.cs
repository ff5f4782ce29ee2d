using System;
using System.Threading.Tasks;

namespace Dordenor.Sdk.Portable.Services
{
    /// <summary>
    /// Implemented by the app, which hands it in.
    /// </summary>
    public interface ISentryClient
    {
        Task CaptureExceptionAsync(Exception exception);
    }
}
