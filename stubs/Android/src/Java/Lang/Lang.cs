// Stand-in for the Android host (Mono.Android): java.lang as bound in Java.Lang.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject
    {
        internal object Value;

        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        public IntPtr Handle => IntPtr.Zero;

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public override string ToString() => this.Value != null ? Convert.ToString(this.Value, CultureInfo.InvariantCulture) : base.ToString();

        public static implicit operator Object(float value) => new Object { Value = value };

        public static explicit operator double(Object value) => Convert.ToDouble(value.Value, CultureInfo.InvariantCulture);

        public static explicit operator bool(Object value) => (bool)value.Value;

        public static explicit operator int[](Object value) => (int[])value.Value;
    }

    public class Throwable : System.Exception, IJavaObject
    {
        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }

        public Throwable(Throwable cause) : base(cause?.ToString(), cause)
        {
        }

        public IntPtr Handle => IntPtr.Zero;

        public Throwable Cause => this.InnerException as Throwable;

        public string LocalizedMessage => this.Message;

        public static Throwable FromException(System.Exception e) => e as Throwable ?? new Throwable(e.GetType() + ": " + e.Message);

        public void Dispose()
        {
        }
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }

        public Exception(Throwable cause) : base(cause)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException()
        {
        }

        public RuntimeException(string message) : base(message)
        {
        }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException()
        {
        }

        public IllegalStateException(string message) : base(message)
        {
        }
    }

    public class ClassNotFoundException : Exception
    {
        public ClassNotFoundException(string message) : base(message)
        {
        }
    }

    public sealed class Integer
    {
        public static string ToString(int i) => i.ToString(CultureInfo.InvariantCulture);
    }

    public sealed class JavaSystem
    {
        public static string GetProperty(string name) => name == "os.arch" ? System.Runtime.InteropServices.RuntimeInformation.OSArchitecture.ToString().ToLowerInvariant() : null;

        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    public class Runtime : Object
    {
        static readonly Runtime Current = new Runtime();

        public static Runtime GetRuntime() => Current;

        public long TotalMemory() => GC.GetTotalMemory(false);
    }

    public sealed class String : Object
    {
        public static string Format(Java.Util.Locale l, string format, params Object[] args)
        {
            var culture = l?.Culture ?? CultureInfo.InvariantCulture;
            var i = 0;
            return Regex.Replace(format, @"%(?:\.(\d+))?([sdf%])", m =>
            {
                if (m.Groups[2].Value == "%")
                {
                    return "%";
                }

                var arg = args[i++];
                var value = arg?.Value ?? arg?.ToString();
                return m.Groups[2].Value == "f"
                    ? Convert.ToDouble(value, culture).ToString("F" + (m.Groups[1].Success ? m.Groups[1].Value : "6"), culture)
                    : Convert.ToString(value, culture);
            });
        }
    }

    public class ClassLoader : Object
    {
        public Class LoadClass(string name) => throw new ClassNotFoundException(name);
    }

    public sealed class Class : Object
    {
        public Reflect.Method GetMethod(string name, params Class[] parameterTypes) => null;
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Method : Java.Lang.Object
    {
        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args) => null;
    }
}
