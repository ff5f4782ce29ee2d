/*
 * Tests for the remaining Android services: matching the device locale to a supported culture,
 * detecting the main thread, reading assembly versions, building the database path, closing the
 * app, mapping Java network exceptions to request status codes, and setting up TLS in the custom
 * HTTP handler. UnknownErrorTests passes itself to the error manager as both the exception
 * reporter and the string formatter, so the test can inspect what was reported and formatted.
 * TlsTests uses a handler subclass that stops each request once its connection is set up, and then
 * examines that connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading.Tasks;
using Android.OS;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Lib.Droid.Services.Implementations;
using Dordenor.Sdk.Portable.Services;
using Java.Net;
using Java.Util;
using Javax.Net.Ssl;
using Xunit;

namespace Dordenor.Sdk.Lib.Droid.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void CultureIsTheSupportedOneOfTheDeviceLocale()
        {
            var service = new DroidLocalizationService(new AppSettings { SupportedCultureNames = new[] { "en-US", "de-DE", "de-CH" }, DefaultCultureName = "en-US" });
            // de-AT is not supported, so it resolves to de-DE, a supported culture with the same
            // language. de-CH matches exactly, and xx-YY matches nothing, so it falls back to
            // DefaultCultureName.
            Locale.Default = new Locale("de", "AT");
            Assert.Equal("de-DE", service.GetCurrentCultureInfo().Name);
            Locale.Default = new Locale("de", "CH");
            Assert.Equal("de-CH", service.GetCurrentCultureInfo().Name);
            Locale.Default = new Locale("xx", "YY");
            Assert.Equal("en-US", service.GetCurrentCultureInfo().Name);
        }

        [Fact]
        public async Task OnlyTheMainThreadIsOnTheMainThread()
        {
            var service = new DroidThreadService();
            // The test body does not run on the main thread. The posted action records what it
            // sees on the main thread and sends that value back through the TaskCompletionSource.
            Assert.False(service.IsOnMainThread);
            var onMainThread = new TaskCompletionSource<bool>();
            service.BeginInvokeOnMainThread(() => onMainThread.SetResult(service.IsOnMainThread));
            Assert.True(await onMainThread.Task);
        }

        [Fact]
        public void AssemblyFileVersionFallsBackToTheAssemblyVersion()
        {
            var service = new DroidAssemblyService();
            AssemblyBuilder assembly = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("Versioned") { Version = new Version(1, 2, 3, 4) }, AssemblyBuilderAccess.Run);
            Assert.Equal("1.2.3.4", service.GetAssemblyFileVersion(assembly));
            assembly.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyFileVersionAttribute).GetConstructor(new[] { typeof(string) }), new object[] { "5.6.7.8" }));
            Assert.Equal("5.6.7.8", service.GetAssemblyFileVersion(assembly));

            Assembly library = typeof(DroidAssemblyService).Assembly;
            // GetAssemblies keeps only the assemblies that match the predicate, and here only the
            // library itself matches.
            Assert.Equal(new[] { library }, service.GetAssemblies(a => a == library));
        }

        [Fact]
        public void DatabaseFileIsInThePersonalFolder()
        {
            string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The name "app" gets the .db3 extension and is placed in the Personal folder.
            Assert.Equal(Path.Combine(personal, "app.db3"), new DroidSqLiteService().GetDbFilePath("app"));
        }

        [Fact]
        public void CloseAppKillsItsOwnProcess()
        {
            new DroidSystemService().CloseApp();
            // Process.KilledPid records the process id that was killed, which must be the current
            // process.
            Assert.Equal(Environment.ProcessId, Process.KilledPid);
        }
    }

    public class UnknownErrorTests : ISentryClient, IStringsService
    {
        /// <summary>
        /// Records each exception passed to CaptureExceptionAsync, in order.
        /// </summary>
        private readonly List<Exception> reported = new List<Exception>();

        Task ISentryClient.CaptureExceptionAsync(Exception exception)
        {
            reported.Add(exception);
            return Task.CompletedTask;
        }

        string IStringsService.Format(string key, object parameters)
        {
            // Joining the key and the parameter object as text shows both in the message, for
            // example "sdk.unhandledException { StatusCode = 3 }".
            return key + " " + parameters;
        }

        /// <summary>
        /// Shows that a subclass of SocketException is not mapped to SocketError and is instead
        /// treated as unhandled.
        /// </summary>
        private class SubclassedSocketException : SocketException
        {
        }

        [Fact]
        public async Task JavaNetworkErrorsGetTheirStatusCode()
        {
            var manager = new DroidUnknownErrorManager(this, this);
            var exceptions = new Exception[] { new UnknownHostException(), new SocketException(), new SocketTimeoutException(), new SubclassedSocketException(), new InvalidOperationException() };
            var responses = new List<(RequestStatusCode, string)>();
            foreach (Exception exception in exceptions)
            {
                // Each response starts with the message "earlier". The results show that known
                // network errors clear it to null and unhandled errors replace it with the
                // formatted text.
                var response = new ApiResponseWrapper<string> { StatusErrorMessage = "earlier" };
                await manager.HandleAsync(exception, response);
                responses.Add((response.StatusCode, response.StatusErrorMessage));
            }

            string unhandled = "sdk.unhandledException { StatusCode = 3 }";
            Assert.Equal(new[]
            {
                (RequestStatusCode.UnknownHostError, null), (RequestStatusCode.SocketError, null), (RequestStatusCode.SocketTimeoutError, null),
                (RequestStatusCode.UnhandledError, unhandled), (RequestStatusCode.UnhandledError, unhandled)
            }, responses);
            // Every exception is reported in the order handled, including those that got a
            // specific status code.
            Assert.Equal(exceptions, reported);
        }
    }

    public class TlsTests
    {
        /// <summary>Stops each request once its connection is set up, so nothing is sent.</summary>
        private class SetUpOnlyHandler : DroidCustomClientHandler
        {
            /// <summary>
            /// Holds the connection after the base class has configured it.
            /// </summary>
            public HttpURLConnection Connection;

            protected override async Task SetupRequest(HttpRequestMessage request, HttpURLConnection conn)
            {
                await base.SetupRequest(request, conn);
                Connection = conn;
                // Cancelling here stops the request before anything is sent, which SetUpConnection
                // expects.
                throw new OperationCanceledException();
            }
        }

        private static async Task<HttpURLConnection> SetUpConnection(string uri)
        {
            var handler = new SetUpOnlyHandler();
            using (var client = new HttpClient(handler))
            {
                // ThrowsAnyAsync also accepts subclasses of OperationCanceledException that
                // HttpClient may surface.
                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => client.GetAsync(uri));
            }

            return handler.Connection;
        }

        [Fact]
        public async Task HttpsBelowLollipopEnablesTls12()
        {
            // Below Lollipop, an https connection gets a socket factory whose sockets have TLSv1.2
            // enabled, and a plain http connection is not an HttpsURLConnection.
            Build.VERSION.SdkInt = BuildVersionCodes.Kitkat;
            var https = (HttpsURLConnection)await SetUpConnection("https://example.org/");
            var socket = (SSLSocket)https.SSLSocketFactory.CreateSocket("example.org", 443);
            Assert.Contains("TLSv1.2", socket.GetEnabledProtocols());
            Assert.IsNotType<HttpsURLConnection>(await SetUpConnection("http://example.org/"));

            // From Lollipop on, the connection keeps the default socket factory.
            Build.VERSION.SdkInt = BuildVersionCodes.Lollipop;
            https = (HttpsURLConnection)await SetUpConnection("https://example.org/");
            Assert.Same(HttpsURLConnection.DefaultSSLSocketFactory, https.SSLSocketFactory);
        }
    }
}
