// Stand-in for the Android host (Mono.Android): java.net as bound in Java.Net.
using Java.IO;

namespace Java.Net
{
    public class Socket : Java.Lang.Object
    {
    }

    public class InetAddress : Java.Lang.Object
    {
    }

    public abstract class URLConnection : Java.Lang.Object
    {
    }

    public abstract class HttpURLConnection : URLConnection
    {
    }

    public class UnknownHostException : IOException
    {
        public UnknownHostException()
        {
        }

        public UnknownHostException(string message) : base(message)
        {
        }
    }

    public class SocketException : IOException
    {
        public SocketException()
        {
        }

        public SocketException(string message) : base(message)
        {
        }
    }

    public class SocketTimeoutException : InterruptedIOException
    {
        public SocketTimeoutException()
        {
        }

        public SocketTimeoutException(string message) : base(message)
        {
        }
    }

    public class MalformedURLException : IOException
    {
    }

    public interface ICookiePolicy
    {
    }

    public static class CookiePolicy
    {
        public static ICookiePolicy AcceptOriginalServer { get; } = new Policy();

        sealed class Policy : ICookiePolicy
        {
        }
    }

    public abstract class CookieHandler : Java.Lang.Object
    {
        public static CookieHandler Default { get; set; }
    }

    public class CookieManager : CookieHandler
    {
        public void SetCookiePolicy(ICookiePolicy cookiePolicy)
        {
        }
    }
}
