// Stand-in for the Android host (Mono.Android): Android.OS.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        JellyBeanMr2 = 18,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        O = 26,
        P = 28
    }

    public static class Build
    {
        public static string Manufacturer => "Stand-in";

        public static string Serial => "unknown";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public sealed class Bundle : Java.Lang.Object
    {
    }

    public sealed class Looper : Java.Lang.Object
    {
        static int mainThreadId = -1;

        public static Looper MainLooper { get; } = new Looper();

        public static Looper MyLooper() => Thread.CurrentThread.ManagedThreadId == mainThreadId ? MainLooper : null;

        public static void PrepareMainLooper()
        {
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
        }
    }

    public class Handler : Java.Lang.Object
    {
        public Handler() : this(Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            this.Looper = looper;
        }

        public Looper Looper { get; }

        public bool Post(Action action)
        {
            action();
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(t => action());
            return true;
        }
    }

    public sealed class Process
    {
        public static int MyPid() => System.Diagnostics.Process.GetCurrentProcess().Id;

        public static void KillProcess(int pid)
        {
            Console.WriteLine("Process killed: " + pid);
        }
    }

    public abstract class CountDownTimer : Java.Lang.Object
    {
        readonly long millisInFuture;
        readonly long countDownInterval;

        protected CountDownTimer(long millisInFuture, long countDownInterval)
        {
            this.millisInFuture = millisInFuture;
            this.countDownInterval = countDownInterval;
        }

        public abstract void OnFinish();

        public abstract void OnTick(long millisUntilFinished);

        public CountDownTimer Start()
        {
            Task.Run(async () =>
            {
                for (var left = this.millisInFuture; left > 0; left -= this.countDownInterval)
                {
                    this.OnTick(left);
                    await Task.Delay(TimeSpan.FromMilliseconds(Math.Min(left, this.countDownInterval)));
                }

                this.OnFinish();
            });
            return this;
        }
    }

    public interface IBinder : Android.Runtime.IJavaObject
    {
    }
}
