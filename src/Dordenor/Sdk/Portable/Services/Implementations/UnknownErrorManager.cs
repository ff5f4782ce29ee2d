/*
 * Base for handling unexpected exceptions. Subclasses implement the generic HandleAsync to write a
 * status into a response wrapper. They can use the app-supplied Sentry client and strings service,
 * which are kept in protected fields.
 */
using System;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public abstract class UnknownErrorManager
    {
        protected readonly ISentryClient sentryClient;
        protected readonly IStringsService stringsService;

        protected UnknownErrorManager(ISentryClient sentryClient, IStringsService stringsService)
        {
            this.sentryClient = sentryClient;
            this.stringsService = stringsService;
        }

        /// <summary>
        /// Fills the response's status from the exception, then reports it.
        /// </summary>
        public abstract Task HandleAsync<TOut>(Exception ex, ApiResponseWrapper<TOut> response);

        /// <summary>
        /// Only reports the exception, leaves no response touched, and returns the client's task
        /// directly.
        /// </summary>
        public Task HandleAsync(Exception ex)
        {
            return sentryClient.CaptureExceptionAsync(ex);
        }
    }
}
