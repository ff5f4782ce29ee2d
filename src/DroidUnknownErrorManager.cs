/*
 * Classifies platform network exceptions for the shared unknown-error handling. The exception's
 * exact type picks a status code on the response, and only the unhandled case gets a localized
 * message. The base HandleAsync(ex) then runs for every exception.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services;
using Dordenor.Sdk.Portable.Services.Implementations;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidUnknownErrorManager : UnknownErrorManager
    {
        public DroidUnknownErrorManager(
            ISentryClient sentryClient, 
            IStringsService stringsService) 
            : base(
                  sentryClient,
                  stringsService)
        {
        }

        public override Task HandleAsync<TOut>(Exception ex, ApiResponseWrapper<TOut> response)
        {
            Type exceptionType = ex.GetType();
            // Cleared first, so the three network cases leave no stale message from earlier use of
            // the response.
            response.StatusErrorMessage = null;

            // This is an exact type comparison, not is: a subclass such as
            // Java.Net.ConnectException, though a SocketException, lands in the unhandled branch.
            if (exceptionType == typeof(Java.Net.UnknownHostException))
            {
                response.StatusCode = RequestStatusCode.UnknownHostError;
            }
            else if (exceptionType == typeof(Java.Net.SocketException))
            {
                response.StatusCode = RequestStatusCode.SocketError;
            }
            else if (exceptionType == typeof(Java.Net.SocketTimeoutException))
            {
                response.StatusCode = RequestStatusCode.SocketTimeoutError;
            }
            else
            {
                response.StatusCode = RequestStatusCode.UnhandledError;
                response.StatusErrorMessage = this.stringsService.Format(
                    "sdk.unhandledException", new { StatusCode = (int)RequestStatusCode.UnhandledError });
            }

            return HandleAsync(ex);
        }
    }
}
