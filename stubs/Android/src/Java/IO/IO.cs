// Stand-in for the Android host (Mono.Android): java.io exceptions as bound in Java.IO.
namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException()
        {
        }

        public IOException(string message) : base(message)
        {
        }
    }

    public class EOFException : IOException
    {
    }

    public class FileNotFoundException : IOException
    {
    }

    public class UnsupportedEncodingException : IOException
    {
    }

    public class InterruptedIOException : IOException
    {
        public InterruptedIOException()
        {
        }

        public InterruptedIOException(string message) : base(message)
        {
        }
    }
}
