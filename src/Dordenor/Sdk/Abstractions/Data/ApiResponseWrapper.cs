/*
 * Holds a request's failure status and message, which UnknownErrorManager subclasses fill.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public class ApiResponseWrapper<T>
    {
        public RequestStatusCode StatusCode { get; set; }

        public string StatusErrorMessage { get; set; }
    }
}
