/*
 * Wraps the platform's default SSL socket factory so that every socket it creates has all the
 * protocols it supports enabled, not just those enabled by default. Each CreateSocket overload
 * passes its arguments to the wrapped factory, casts the result to SSLSocket and widens its
 * protocol set before returning it. Cipher suite queries are passed through unchanged.
 */
using Dordenor.Sdk.Portable;
using Javax.Net.Ssl;
using Java.Net;

namespace Dordenor.Sdk.Lib.Droid.Infrastructure
{
    public class CustomTlsSSLSocketFactory : SSLSocketFactory
    {
        /// <summary>
        /// Taken from the static Default factory when the instance is created. All work is passed
        /// on to it.
        /// </summary>
        readonly SSLSocketFactory factory = (SSLSocketFactory)Default;

        public override string[] GetDefaultCipherSuites() => factory.GetDefaultCipherSuites();
        public override string[] GetSupportedCipherSuites() => factory.GetSupportedCipherSuites();
        public override Socket CreateSocket(InetAddress address, int port, InetAddress localAddress, int localPort)
        {
            var res = (SSLSocket)factory.CreateSocket(address, port, localAddress, localPort);
            var protocols = res.GetSupportedProtocols();
            // Replaces the enabled protocol list with the full supported list for this socket.
            res.SetEnabledProtocols(protocols);
            return res;
        }
        public override Socket CreateSocket(InetAddress host, int port)
        {
            var res = (SSLSocket)factory.CreateSocket(host, port);
            var protocols = res.GetSupportedProtocols();
            res.SetEnabledProtocols(protocols);
            return res;
        }
        public override Socket CreateSocket(string host, int port, InetAddress localHost, int localPort)
        {
            var res = (SSLSocket)factory.CreateSocket(host, port, localHost, localPort);
            var protocols = res.GetSupportedProtocols();
            res.SetEnabledProtocols(protocols);
            return res;
        }
        public override Socket CreateSocket(string host, int port)
        {
            var res = (SSLSocket)factory.CreateSocket(host, port);
            var protocols = res.GetSupportedProtocols();
            res.SetEnabledProtocols(protocols);
            return res;
        }
        /// <summary>
        /// Layers SSL over an already connected socket; autoClose decides whether closing this
        /// socket also closes s.
        /// </summary>
        public override Socket CreateSocket(Socket s, string host, int port, bool autoClose)
        {
            var res = (SSLSocket)factory.CreateSocket(s, host, port, autoClose);
            var protocols = res.GetSupportedProtocols();
            res.SetEnabledProtocols(protocols);
            return res;
        }
        public override Socket CreateSocket()
        {
            var res = (SSLSocket)factory.CreateSocket();
            var protocols = res.GetSupportedProtocols();
            res.SetEnabledProtocols(protocols);
            return res;
        }
        protected override void Dispose(bool disposing)
        {
            // Disposes the wrapped factory together with this wrapper, so the instance cannot be
            // used afterwards.
            factory.Dispose();
            base.Dispose(disposing);
        }
    }
}
