/*
 * Posts work to the Android main thread and reports whether the caller is already on it.
 */
using Android.OS;
using Dordenor.Sdk.Abstractions.Services;
using System;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidThreadService : IThreadService
    {
        private Handler handler;

        public bool IsOnMainThread
        {
            get
            {
                var looper = Looper.MyLooper();
                // A thread without a looper is never the main thread.
                return looper != null && looper == Looper.MainLooper;
            }
        }

        public void BeginInvokeOnMainThread(Action action)
        {
            // The handler is created lazily on the main looper, so posted actions run there
            // asynchronously, after this method returns.
            if (this.handler == null || this.handler.Looper != Looper.MainLooper)
                this.handler = new Handler(Looper.MainLooper);

            this.handler.Post(action);
        }
    }
}
