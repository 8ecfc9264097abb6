/*
 * Starts the Xamarin.Forms app inside a single-task Android activity that also opens for view
 * intents using the pl.dordenor.trwamtv scheme with any host. OnCreate first picks the toolbar and
 * tab layouts, then initializes Forms and loads JaldavelApp.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using DordenorGo.Sdk;
using DordenorGo.Sdk.XF;
using Belberel.Sdk.Lib;
using Belberel.Sdk.Lib.Droid;
using Belberel.Sdk.XF.Droid;
using Jaldavel.Mobile;
using Jaldavel.Mobile.Droid;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Jaldavel.Mobile.Droid
{
	[Activity(Label = "Jaldavel.Mobile",
			Name = "pl.dordenor.trwamtv.MainActivity",
	        LaunchMode = LaunchMode.SingleTask,
	        Icon = "@drawable/icon",
	        Theme = "@style/DordenorGoSplashTheme",
	        MainLauncher = false,
	        ResizeableActivity = false,
	        ConfigurationChanges = ConfigChanges.ScreenSize
	                             | ConfigChanges.Orientation)]
	[IntentFilter(
		new[] { global::Android.Content.Intent.ActionView },
		DataScheme = "pl.dordenor.trwamtv",
		DataHost = "*",
		Categories = new[]
		{
			global::Android.Content.Intent.CategoryDefault,
			global::Android.Content.Intent.CategoryBrowsable
		}
	)]
	public class MainActivity : BelberelMainActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;

			// Phones get the Tabbar layout and every other idiom, tablets included, gets
			// TabbarNew. Both resources are set before base.OnCreate so the Forms activity can
			// inflate them.
			if (Device.Idiom == TargetIdiom.Phone)
			{
				FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
			}
			else
			{
				FormsAppCompatActivity.TabLayoutResource = Resource.Layout.TabbarNew;
			}

			base.OnCreate(bundle);

			// Forms flags only take effect if set before Forms.Init, so this call must stay ahead
			// of it.
			global::Xamarin.Forms.Forms.SetFlags("FastRenderers_Experimental");
			Xamarin.Forms.Forms.Init(this, bundle);
			SetPhoneTabletOrientation();

			LoadApplication(new JaldavelApp());
		}
	}
}
