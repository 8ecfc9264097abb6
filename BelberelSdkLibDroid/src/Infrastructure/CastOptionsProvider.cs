/*
 * Supplies Google Cast framework options. GetCastOptions builds options that resume a saved
 * session, enable the reconnection service and use the receiver application id supplied by the app
 * context. It does this only when the context implements IChromecastApp and returns null
 * otherwise. GetAdditionalSessionProviders returns null.
 */
using Android.Gms.Cast.Framework;
using Android.Gms.Cast.Framework.Media;
using Android.Gms.Common;

using Android.Content;
using Java.IO;
using System;
using System.Collections.Generic;

namespace Belberel.Sdk.Lib.Droid.Infrastructure
{
	/// <summary>
	/// Provides options for Google Cast in a platform-dependent implementation.
	/// <para>Source: https://developers.google.com/cast/docs/android_sender </para>
	/// </summary>
	[Android.Runtime.Register("Belberel/Sdk/Lib/Droid/Infrastructure/CastOptionsProvider")]
	public class CastOptionsProvider : Java.Lang.Object
		, IOptionsProvider
	{
		#region {IOptionsProvider}

		/// <summary>
		/// Source: https://developers.google.com/android/reference/com/google/android/gms/cast/framework/OptionsProvider.html#getCastOptions(android.content.Context)
		/// </summary>
		/// <returns></returns>
		public CastOptions GetCastOptions(Context appContext)
		{
			CastOptions castOptions = null;

			// The pattern match checks the context type and binds it in one step, so CastAppId is
			// read only from a context that implements IChromecastApp.
			if (appContext is IChromecastApp constants)
			{
				castOptions = new CastOptions.Builder()
					.SetResumeSavedSession(true)
					.SetEnableReconnectionService(true)
					.SetReceiverApplicationId(constants.CastAppId)
					.Build();
			}
			return castOptions;
		}

		/// <summary>
		/// Source: https://developers.google.com/android/reference/com/google/android/gms/cast/framework/OptionsProvider.html#getAdditionalSessionProviders(android.content.Context)
		/// </summary>
		/// <returns></returns>
		public IList<SessionProvider> GetAdditionalSessionProviders(Context appContext)
		{
			return null;
		}

		#endregion
	}
}
