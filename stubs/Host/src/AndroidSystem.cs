// Stands in for the Android system's part in starting the app: the backend stand-in and the settings that the app
// takes at start (API host, crash-report DSN, push app id, CAP key), then MainApplication and MainActivity through
// their lifecycle. The host program and the tests start the app through it.
using System;
using System.Security.Cryptography;
using Android.App;
using Android.Runtime;
using Backend;
using Jaldavel.Mobile.Droid;

namespace Host
{
    public static class AndroidSystem
    {
        // Starts the backend stand-in unless JALDAVEL_API_HOST names a host, and points the app's settings at it.
        public static BackendServer StartBackend()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("JALDAVEL_API_HOST")))
            {
                return null;
            }

            Environment.SetEnvironmentVariable("JALDAVEL_CAP_SECRET_KEY", Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)));
            var backend = BackendServer.Start(0);
            var address = new Uri(backend.BaseUrl);
            Environment.SetEnvironmentVariable("JALDAVEL_API_HOST", backend.BaseUrl);
            Environment.SetEnvironmentVariable("JALDAVEL_SENTRY_DSN", $"http://{Guid.NewGuid():N}@{address.Authority}/1");
            Environment.SetEnvironmentVariable("JALDAVEL_ONESIGNAL_APP_ID", Guid.NewGuid().ToString());
            return backend;
        }

        // Creates the application and its main activity and runs them to the resumed state, as Android does on a launch.
        public static MainActivity Launch()
        {
            var instrumentation = new Instrumentation();
            instrumentation.CallApplicationOnCreate(new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
            var activity = new MainActivity();
            instrumentation.CallActivityOnCreate(activity, null);
            instrumentation.CallActivityOnStart(activity);
            instrumentation.CallActivityOnResume(activity);
            return activity;
        }
    }
}
