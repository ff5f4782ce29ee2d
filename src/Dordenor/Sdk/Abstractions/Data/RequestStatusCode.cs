/*
 * Failure kinds a response can carry; UnknownHostError is 0, so an unset StatusCode reads as
 * UnknownHostError.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public enum RequestStatusCode
    {
        UnknownHostError,
        SocketError,
        SocketTimeoutError,
        UnhandledError
    }
}
