/*
 * Collects device details for the shared device-info and DRM interfaces. Initialize must be called
 * first: it fills the identity properties once from Xamarin.Essentials, the build serial or
 * Android ID, and a root check, and they keep those values afterwards. Memory, battery and
 * architecture are read fresh on each access. The Widevine level and DRM engine list are queried
 * on first use and cached in fields.
 */
using Android.App;
using Android.Content;
using Android.Drm;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Util;
using Android.Views;
using Dordenor.Sdk.Abstractions.Services;
using Java.Lang;
using Java.Util;
using Plugin.CurrentActivity;
using System;
using Xamarin.Essentials;
using Application = Android.App.Application;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidDeviceInfo : IDeviceInfo, IDroidDrmDeviceInfo
    {
        /// <summary>
        /// Cached after the first non-blank answer; stays null below API 18 or when the query
        /// fails, so later reads try again.
        /// </summary>
        private string widevineSecurityLevel;
        private string[] drmEngines;

        public void Initialize()
        {
            DeviceName   = Xamarin.Essentials.DeviceInfo.Name;
            Manufacturer = Xamarin.Essentials.DeviceInfo.Manufacturer;
            DeviceType   = Xamarin.Essentials.DeviceInfo.DeviceType;
            Id           = this.GetDeviceId();
            // Prefixes the build manufacturer: manufacturer M and model X1 give "M X1".
            Model        = Build.Manufacturer + " " + Xamarin.Essentials.DeviceInfo.Model;
            Platform     = Xamarin.Essentials.DeviceInfo.Platform;
            Idiom        = Xamarin.Essentials.DeviceInfo.Idiom;
            Version      = Xamarin.Essentials.DeviceInfo.Version;

            //Check if device is rooted
            var root = new Plugin.IsRooted.Root();
            // Runs the root-detection plugin with all four of its checks enabled against the
            // application context.
            IsRooted = root.IsDeviceRooted
            (
                checkSU: true,
                checkMagisk: true,
                checkTestKeys: true,
                checkPermissiveSelinux: true,
                context: Application.Context
            );
        }

        public string DeviceName { get; private set; }
        public string Manufacturer { get; private set; }
        public DeviceType DeviceType { get; private set; }
        public bool IsRooted { get; private set; }
        public string Model { get; private set; }
        public string Id { get; private set; }
        public DevicePlatform Platform { get; private set; }
        public DeviceIdiom Idiom { get; private set; }
        public Version Version { get; private set; }

        public int BatteryLevel
        {
            get
            {
                // Stays -1 if the battery intent cannot be read or anything in the block throws.
                var batteryLevel = -1;
                try
                {
                    using (var batteryFilter = new IntentFilter("android.intent.action.BATTERY_CHANGED"))
                    {
                        // Registering with a null receiver only returns the last sticky battery
                        // intent, so there is nothing to unregister.
                        using (var battery = Application.Context.RegisterReceiver(null, batteryFilter))
                        {
                            var level = battery.GetIntExtra("level", -1);
                            var scale = battery.GetIntExtra("scale", -1);
                            // Percent rounded down: level 45 of scale 50 gives floor(90.0) = 90.
                            batteryLevel = (int)System.Math.Floor(level * 100D / scale);
                        }
                    }
                }
                catch
                {
                }

                return batteryLevel;
            }
        }

        /// <summary>
        /// Always false on Android.
        /// </summary>
        public bool IsIos10OrAbove
        {
            get { return false; }
        }

        public string Architecture
        {
            get { return JavaSystem.GetProperty("os.arch"); }
        }

        public long MemorySize
        {
            get
            {
                var memoryInfo = MemoryInfo;
                // 0 when the activity manager is unavailable.
                return memoryInfo?.TotalMem ?? 0;
            }
        }

        public long FreeMemory
        {
            get
            {
                var memoryInfo = MemoryInfo;
                return memoryInfo?.AvailMem ?? 0;
            }
        }

        public long UsableMemory
        {
            get
            {
                // Runtime.TotalMemory is the Java heap currently allocated to this process, not
                // device RAM.
                return Runtime.GetRuntime().TotalMemory();
            }
        }

        public string WidevineSecurityLevel
        {
            get
            {
                // Queried only while nothing is cached and on API 18 or later.
                if (string.IsNullOrWhiteSpace(widevineSecurityLevel) && (int)Build.VERSION.SdkInt >= 18)
                {
                    try
                    {
                        var widevineUuidMostSigBits = -1301668207276963122;
                        var widevineUuidLeastSigBits = 11801726652946129389;

                        // The MediaDrm session is released in finally even if the property read
                        // throws; any exception, including one from creating the session, leaves
                        // the field unset.
                        MediaDrm drm = new MediaDrm(new UUID(widevineUuidMostSigBits, (long) widevineUuidLeastSigBits));
                        try
                        {
                            widevineSecurityLevel = drm.GetPropertyString("securityLevel");
                        }
                        finally
                        {
                            drm.Release();
                        }
                    }
                    catch (System.Exception) { }
                }
                return widevineSecurityLevel;
            }
        }

        public string[] DrmEngines
        {
            get
            {
                // Null until the first read; an exception from GetAvailableDrmEngines propagates
                // and leaves the cache null, so the next read queries again.
                if (drmEngines == null)
                {
                    DrmManagerClient drmClient = new DrmManagerClient(Application.Context);
                    try
                    {
                        drmEngines = drmClient.GetAvailableDrmEngines();
                    }
                    finally
                    {
                        drmClient.Release();
                    }
                }
                return drmEngines;
            }
        }

        private ActivityManager.MemoryInfo MemoryInfo
        {
            get
            {
                ActivityManager.MemoryInfo memoryInfo = null;
                // Goes through the current activity, so it depends on one being set.
                var activityManager = CrossCurrentActivity.Current.Activity.GetSystemService(Context.ActivityService) as ActivityManager;
                if (activityManager != null)
                {
                    memoryInfo = new ActivityManager.MemoryInfo();
                    activityManager.GetMemoryInfo(memoryInfo);
                }
                return memoryInfo;
            }
        }

        /// <summary>
        /// Uses the build serial unless it is blank, "unknown" or "0", then falls back to the
        /// secure Android ID; if that lookup throws, the warning is logged and the serial value is
        /// returned.
        /// </summary>
        private string GetDeviceId()
        {
            //first try & get unique id by Build.Serial      
            var androidId = Build.Serial;

            if (string.IsNullOrWhiteSpace(androidId) || androidId == "unknown" || androidId == "0")
            {
                try
                {
                    //Try to get an Android Id instead
                    androidId =  Settings.Secure.GetString(Application.Context.ContentResolver, Settings.Secure.AndroidId);
                }
                catch (System.Exception ex)
                {
                    Log.Warn("DeviceInfo", "Unable to get id: " + ex);
                }
            }

            return androidId;
        }
    }
}
