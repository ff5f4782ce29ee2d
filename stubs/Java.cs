// Stand-in of the Android device: the Java runtime classes the library uses (Java.*, Javax.Net.*). Not the real bindings.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Android.OS;
using Android.Runtime;
using Java.Lang.Reflect;
using Java.Net;
using Java.Security;

namespace Java.Lang
{
    /// <summary>Base of every bound class; a value handed back from Java converts explicitly.</summary>
    public class Object : IDisposable
    {
        internal object Value;

        /// <summary>
        /// Does nothing here; in Xamarin.Android this releases the Java peer's handle.
        /// </summary>
        public void Dispose()
        {
        }

        public static explicit operator bool(Object value) => (bool)value.Value;

        public static explicit operator int[](Object value) => (int[])value.Value;
    }

    public class Exception : System.Exception
    {
        public Exception(string message = null) : base(message)
        {
        }
    }

    public class IllegalStateException : Exception
    {
    }

    public class ClassNotFoundException : Exception
    {
        public ClassNotFoundException(string message) : base(message)
        {
        }
    }

    public static class JavaSystem
    {
        /// <summary>
        /// Every key other than os.arch gives null; Java's System.getProperty also answers many
        /// other keys, such as line.separator.
        /// </summary>
        public static string GetProperty(string key) => key != "os.arch" ? null : RuntimeInformation.ProcessArchitecture switch
        {
            Architecture.X64 => "x86_64",
            Architecture.Arm64 => "aarch64",
            var other => other.ToString().ToLowerInvariant()
        };
    }

    public class Runtime : Object
    {
        public static Runtime GetRuntime() => new Runtime();

        /// <summary>The managed heap's size.</summary>
        public long TotalMemory() => GC.GetTotalMemory(false);
    }

    public sealed class Math
    {
    }

    /// <summary>Finds loaded types by the Java name in their Register attribute.</summary>
    public class ClassLoader : Object
    {
        public Class LoadClass(string name) => new Class(RegisterAttribute.FindType(name) ?? throw new ClassNotFoundException(name));
    }

    public class Class : Object
    {
        internal readonly Type Type;

        internal Class(Type type) => Type = type;

        /// <summary>
        /// Parameter types are ignored, and a missing method throws a plain Java.Lang.Exception;
        /// Java matches the parameter types and throws NoSuchMethodException.
        /// </summary>
        public Method GetMethod(string name, params Class[] parameterTypes) => new Method(Type.GetMethod(name) ?? throw new Exception(name));
    }
}

namespace Java.Lang.Reflect
{
    public class Method : Java.Lang.Object
    {
        private readonly MethodInfo method;

        internal Method(MethodInfo method) => this.method = method;

        /// <summary>Calls the static method and wraps what it returns.</summary>
        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args) => new Java.Lang.Object { Value = method.Invoke(null, null) };
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        private readonly string language, country;

        public Locale(string language, string country) => (this.language, this.country) = (language, country);

        /// <summary>Settable: the device's locale.</summary>
        public static Locale Default { get; set; } = new Locale("en", "US");

        public override string ToString() => $"{language}_{country}";
    }

    public class UUID : Java.Lang.Object
    {
        private readonly long mostSigBits, leastSigBits;

        public UUID(long mostSigBits, long leastSigBits) => (this.mostSigBits, this.leastSigBits) = (mostSigBits, leastSigBits);

        public override string ToString() =>
            $"{(ulong)mostSigBits >> 32:x8}-{(mostSigBits >> 16) & 0xFFFF:x4}-{mostSigBits & 0xFFFF:x4}-{(ulong)leastSigBits >> 48:x4}-{leastSigBits & 0xFFFFFFFFFFFF:x12}";
    }
}

namespace Java.Net
{
    public class InetAddress : Java.Lang.Object
    {
        public string HostName { get; internal set; }
    }

    public class Socket : Java.Lang.Object
    {
        public InetAddress InetAddress { get; internal set; }
        public int Port { get; internal set; }
    }

    public class HttpURLConnection : Java.Lang.Object
    {
        internal HttpURLConnection()
        {
        }
    }

    public class UnknownHostException : Java.Lang.Exception
    {
    }

    public class SocketException : Java.Lang.Exception
    {
    }

    public class SocketTimeoutException : Java.Lang.Exception
    {
    }
}

namespace Java.Security
{
    public class SecureRandom : Java.Lang.Object
    {
    }
}

namespace Javax.Net
{
    public abstract class SocketFactory : Java.Lang.Object
    {
        public virtual Socket CreateSocket() => throw new SocketException();

        public abstract Socket CreateSocket(string host, int port);

        public abstract Socket CreateSocket(string host, int port, InetAddress localHost, int localPort);

        public abstract Socket CreateSocket(InetAddress host, int port);

        public abstract Socket CreateSocket(InetAddress address, int port, InetAddress localAddress, int localPort);
    }
}

namespace Javax.Net.Ssl
{
    public interface IKeyManager
    {
    }

    public interface ITrustManager
    {
    }

    public abstract class SSLSocketFactory : Javax.Net.SocketFactory
    {
        public abstract string[] GetDefaultCipherSuites();

        public abstract string[] GetSupportedCipherSuites();

        public abstract Socket CreateSocket(Socket s, string host, int port, bool autoClose);
    }

    public class SSLContext : Java.Lang.Object
    {
        /// <summary>
        /// The protocol name is ignored; Java throws NoSuchAlgorithmException for a protocol it
        /// does not know.
        /// </summary>
        public static SSLContext GetInstance(string protocol) => new SSLContext();

        public SSLSocketFactory SocketFactory { get; private set; }

        /// <summary>
        /// The key managers, trust managers and random source are ignored, and each call makes a
        /// fresh platform factory; Java builds the factory from them.
        /// </summary>
        public void Init(IKeyManager[] km, ITrustManager[] tm, SecureRandom random) => SocketFactory = new PlatformSSLSocketFactory();
    }

    /// <summary>The platform's factory: sockets enable the protocols that the Android version enables by default.</summary>
    internal class PlatformSSLSocketFactory : SSLSocketFactory
    {
        private static readonly string[] CipherSuites = { "TLS_ECDHE_RSA_WITH_AES_128_GCM_SHA256", "TLS_RSA_WITH_AES_128_CBC_SHA" };

        public override string[] GetDefaultCipherSuites() => CipherSuites;

        public override string[] GetSupportedCipherSuites() => CipherSuites;

        public override Socket CreateSocket() => new SSLSocket(null, 0);

        public override Socket CreateSocket(Socket s, string host, int port, bool autoClose) => new SSLSocket(host, port);

        public override Socket CreateSocket(string host, int port) => new SSLSocket(host, port);

        public override Socket CreateSocket(string host, int port, InetAddress localHost, int localPort) => new SSLSocket(host, port);

        public override Socket CreateSocket(InetAddress host, int port) => new SSLSocket(host.HostName, port);

        public override Socket CreateSocket(InetAddress address, int port, InetAddress localAddress, int localPort) => new SSLSocket(address.HostName, port);
    }

    public class SSLSocket : Socket
    {
        private string[] enabledProtocols = (int)Build.VERSION.SdkInt < 20 ? new[] { "TLSv1" } : new[] { "TLSv1", "TLSv1.1", "TLSv1.2" };

        /// <summary>
        /// No connection is made; Java's createSocket(host, port) connects before returning and can
        /// throw UnknownHostException.
        /// </summary>
        internal SSLSocket(string host, int port)
        {
            InetAddress = new InetAddress { HostName = host };
            Port = port;
        }

        public string[] GetSupportedProtocols() => new[] { "TLSv1", "TLSv1.1", "TLSv1.2" };

        public string[] GetEnabledProtocols() => (string[])enabledProtocols.Clone();

        /// <summary>
        /// Any names are accepted; Java throws IllegalArgumentException for null or for a protocol
        /// that is not supported.
        /// </summary>
        public void SetEnabledProtocols(string[] protocols) => enabledProtocols = (string[])protocols.Clone();
    }

    public class HttpsURLConnection : HttpURLConnection
    {
        public static SSLSocketFactory DefaultSSLSocketFactory { get; set; } = new PlatformSSLSocketFactory();

        internal HttpsURLConnection()
        {
        }

        public SSLSocketFactory SSLSocketFactory { get; set; } = DefaultSSLSocketFactory;
    }
}
