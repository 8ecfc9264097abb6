/*
 * Android activity that sets up the Cast framework when the app supplies a cast app id, adds the
 * platform modules, fixes the starting orientation by device idiom and listens for phone-state
 * broadcasts. OnStart and OnStop keep IsActive in step with visibility, and IncomingCallReceiver
 * reads it to spot calls that ring in the background. Window focus changes go to the player event
 * factory through a short-lived Autofac scope.
 */
using Android.Content;
using Android.Content.PM;
using Android.Gms.Cast.Framework;
using Android.OS;
using Autofac;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.Portable.Sentry.Data;
using Dordenor.Sdk.XF.Droid;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Lib.Droid.Infrastructure;
using System;
using Xamarin.Forms;
namespace Belberel.Sdk.XF.Droid
{
    public class BelberelMainActivity : DordenorSdkMainActivity, IChromecastActivity
    {
        /// <summary>
        /// Starts true so IsChromecastSetUp can pass before the first attempt; a failing
        /// CastContext call clears it, which turns Cast off for this activity instance.
        /// </summary>
        protected bool isChromecastSetupSuccessful = true;

        private readonly IncomingCallReceiver incomingCallReceiver = new IncomingCallReceiver();

        public bool IsActive { get; private set; }

        public bool IsChromecastSetUp
        {
            get
            {
                var iChromecastApp = ApplicationContext as IChromecastApp;

                return iChromecastApp != null && !string.IsNullOrEmpty(iChromecastApp.CastAppId) && isChromecastSetupSuccessful;
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            if (IsChromecastSetUp)
            {
                try
                {
                    // Getting the shared CastContext is the whole setup step; an exception is sent
                    // to Sentry rather than stopping the activity from starting.
                    CastContext.GetSharedInstance(this);
                    isChromecastSetupSuccessful = true;
                }
                catch (Exception e)
                {
                    isChromecastSetupSuccessful = false;
                    e.SendToSentry(ErrorLevel.Error);
                }
            }

            AddPlatformModules(new Lib.Droid.AppStart.BelberelSdkLibDroidModule(), new AppStart.BelberelSdkXfDroidModule());
            base.OnCreate(bundle);

            SetPhoneTabletOrientation();

            RegisterReceiver(incomingCallReceiver, new IntentFilter(Android.Telephony.TelephonyManager.ActionPhoneStateChanged));
        }

        protected override void OnStart()
        {
            base.OnStart();

            IsActive = true;
        }


        protected override void OnStop()
        {
            base.OnStop();

            IsActive = false;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Undoes the registration made in OnCreate, using the same receiver instance held in
            // the field.
            UnregisterReceiver(incomingCallReceiver);
        }

        public async override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);

            // Focus events that arrive before the container exists are dropped.
            if (AppContainer.Container == null)
            {
                return;
            }

            using (var scope = AppContainer.Container.BeginLifetimeScope())
            {
                await scope.Resolve<IPlayerEventFactory>().ExecuteAsync("WindowFocusChanged");
            }
        }

        protected void SetPhoneTabletOrientation()
        {
            // Idioms other than Phone and Tablet leave RequestedOrientation as it was.
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone: RequestedOrientation = ScreenOrientation.Portrait; return;
                case TargetIdiom.Tablet: RequestedOrientation = ScreenOrientation.SensorLandscape; return;
            }
        }
    }
}
