// Stands in for the Android system's part in starting the app: the backend stand-in and the settings that the app
// takes at start (API host, crash-report DSN, push app id, CAP key), the app's files folder, then MainApplication and
// MainActivity through their lifecycle, started by a launcher or by a link. The host program and the tests start the
// app through it.
using System;
using System.IO;
using System.Security.Cryptography;
using Android.App;
using Android.Content;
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

        // Creates the application and its main activity and runs them to the resumed state, as Android does on a launch
        // (with a link: on opening the link). The app's home is its files folder, which the app's personal folder is in.
        public static MainActivity Launch(string link = null)
        {
            Environment.SetEnvironmentVariable("HOME", Path.Combine(AppContext.BaseDirectory, "files"));
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify));
            var instrumentation = new Instrumentation();
            instrumentation.CallApplicationOnCreate(new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
            var activity = new MainActivity();
            activity.Intent = link == null ? new Intent(Intent.ActionMain) : new Intent(Intent.ActionView, Android.Net.Uri.Parse(link));
            instrumentation.CallActivityOnCreate(activity, null);
            instrumentation.CallActivityOnStart(activity);
            instrumentation.CallActivityOnResume(activity);
            return activity;
        }
    }
}
