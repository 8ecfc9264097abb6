// Stand-in for the Android host (Mono.Android): javax.net and javax.net.ssl as bound in Javax.Net.
namespace Javax.Net
{
    public abstract class SocketFactory : Java.Lang.Object
    {
    }
}

namespace Javax.Net.Ssl
{
    using Java.Net;

    public abstract class SSLSocketFactory : SocketFactory
    {
        public static SocketFactory Default { get; } = new PlatformFactory();

        public abstract string[] GetDefaultCipherSuites();

        public abstract string[] GetSupportedCipherSuites();

        public abstract Socket CreateSocket(InetAddress address, int port, InetAddress localAddress, int localPort);

        public abstract Socket CreateSocket(InetAddress host, int port);

        public abstract Socket CreateSocket(string host, int port, InetAddress localHost, int localPort);

        public abstract Socket CreateSocket(string host, int port);

        public abstract Socket CreateSocket(Socket s, string host, int port, bool autoClose);

        public virtual Socket CreateSocket() => new PlatformSocket();

        sealed class PlatformFactory : SSLSocketFactory
        {
            static readonly string[] Suites = { "TLS_AES_128_GCM_SHA256", "TLS_AES_256_GCM_SHA384" };

            public override string[] GetDefaultCipherSuites() => Suites;

            public override string[] GetSupportedCipherSuites() => Suites;

            public override Socket CreateSocket(InetAddress address, int port, InetAddress localAddress, int localPort) => new PlatformSocket();

            public override Socket CreateSocket(InetAddress host, int port) => new PlatformSocket();

            public override Socket CreateSocket(string host, int port, InetAddress localHost, int localPort) => new PlatformSocket();

            public override Socket CreateSocket(string host, int port) => new PlatformSocket();

            public override Socket CreateSocket(Socket s, string host, int port, bool autoClose) => new PlatformSocket();
        }

        sealed class PlatformSocket : SSLSocket
        {
        }
    }

    public abstract class SSLSocket : Socket
    {
        string[] enabledProtocols;

        public string[] GetSupportedProtocols() => new[] { "TLSv1", "TLSv1.1", "TLSv1.2", "TLSv1.3" };

        public void SetEnabledProtocols(string[] protocols)
        {
            this.enabledProtocols = protocols;
        }
    }

    public abstract class HttpsURLConnection : HttpURLConnection
    {
        public SSLSocketFactory SSLSocketFactory { get; set; }
    }
}
