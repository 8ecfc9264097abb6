// Stand-in for the Android host (Mono.Android): Android.Runtime.
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; }
    }

    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            return instance as TResult ?? throw new InvalidCastException(instance?.GetType() + " is not " + typeof(TResult));
        }
    }
}
