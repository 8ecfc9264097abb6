/*
 * Android application class that gives the Chromecast app id to the shared SDK through
 * IChromecastApp, reading it from JaldavelAppSettings.
 */
using System;
using Android.App;
using CarouselView.FormsPlugin.Android;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.XF.Data;
using Dordenor.Sdk.XF.Services;
using DordenorGo.Sdk.XF.Data;
using DordenorGo.Sdk.XF.Services;
using Belberel.Sdk.Lib.Droid.Infrastructure;
using Belberel.Sdk.XF.Services;
using Jaldavel.Mobile.Droid;
using Jaldavel.Mobile.Services;
using Xamarin.Android.Net;
using Autofac;

namespace Jaldavel.Mobile.Droid
{
    [Application]
    public class MainApplication : Dordenor.Sdk.XF.Droid.DordenorSdkXfDroidApp, IChromecastApp
	{
		/// <summary>
		/// Read once when the application object is built and never reassigned, so the id stays
		/// fixed for the process.
		/// </summary>
		public string CastAppId { get; } = new JaldavelAppSettings().CastAppId;



		/// <summary>
		/// Xamarin.Android calls this constructor to wrap the existing Java instance.
		/// </summary>
		public MainApplication(IntPtr handle, global::Android.Runtime.JniHandleOwnership transer)
            : base(handle, transer)
        {
        }
    }
}
