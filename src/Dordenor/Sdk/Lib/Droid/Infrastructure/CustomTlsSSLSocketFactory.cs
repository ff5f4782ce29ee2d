/*
 * Delegates to the default TLS context's socket factory and passes each socket it makes through
 * EnableTlsOnSocket, so all six CreateSocket overloads follow one protocol rule. Cipher suites are
 * reported unchanged. The wrapped factory, made once per instance, is its only state.
 */
using Java.Net;
using Javax.Net.Ssl;

namespace Dordenor.Sdk.Lib.Droid.Infrastructure
{
    /// <summary>
    /// Wraps the default TLS socket factory and enables TLSv1.1 and TLSv1.2 on every socket, which
    /// Android below Lollipop supports but leaves off.
    /// </summary>
    public class CustomTlsSSLSocketFactory : SSLSocketFactory
    {
        /// <summary>
        /// SetEnabledProtocols replaces the whole enabled list, so any protocol not named here,
        /// such as TLSv1, ends up disabled.
        /// </summary>
        private static readonly string[] TlsProtocols = { "TLSv1.1", "TLSv1.2" };

        private readonly SSLSocketFactory factory;

        public CustomTlsSSLSocketFactory()
        {
            // Null key managers, trust managers and random source make Init use the platform
            // defaults.
            SSLContext context = SSLContext.GetInstance("TLS");
            context.Init(null, null, null);
            factory = context.SocketFactory;
        }

        public override string[] GetDefaultCipherSuites()
        {
            return factory.GetDefaultCipherSuites();
        }

        public override string[] GetSupportedCipherSuites()
        {
            return factory.GetSupportedCipherSuites();
        }

        public override Socket CreateSocket()
        {
            return EnableTlsOnSocket(factory.CreateSocket());
        }

        /// <summary>
        /// Layers TLS over the already connected socket s; autoClose decides whether closing the
        /// TLS socket also closes s.
        /// </summary>
        public override Socket CreateSocket(Socket s, string host, int port, bool autoClose)
        {
            return EnableTlsOnSocket(factory.CreateSocket(s, host, port, autoClose));
        }

        public override Socket CreateSocket(string host, int port)
        {
            return EnableTlsOnSocket(factory.CreateSocket(host, port));
        }

        public override Socket CreateSocket(string host, int port, InetAddress localHost, int localPort)
        {
            return EnableTlsOnSocket(factory.CreateSocket(host, port, localHost, localPort));
        }

        public override Socket CreateSocket(InetAddress host, int port)
        {
            return EnableTlsOnSocket(factory.CreateSocket(host, port));
        }

        public override Socket CreateSocket(InetAddress address, int port, InetAddress localAddress, int localPort)
        {
            return EnableTlsOnSocket(factory.CreateSocket(address, port, localAddress, localPort));
        }

        /// <summary>
        /// A socket that is not an SSLSocket comes back unchanged; either way the same object is
        /// returned.
        /// </summary>
        private static Socket EnableTlsOnSocket(Socket socket)
        {
            (socket as SSLSocket)?.SetEnabledProtocols(TlsProtocols);
            return socket;
        }
    }
}
