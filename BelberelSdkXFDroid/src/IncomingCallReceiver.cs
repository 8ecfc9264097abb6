/*
 * Turns phone-state broadcasts into player events. A ringing state sends OnIncommingCallRing and
 * an idle state sends OnIncommingCallEnd, each through a player event factory resolved from a new
 * Autofac lifetime scope. A ring that arrives while the current BelberelMainActivity is inactive
 * sets a flag. The next idle state clears that flag and skips the end event, so a call that rang
 * in the background yields only the ring event.
 */
using Android.Content;
using Android.Telephony;
using Autofac;
using Dordenor.Sdk.Portable.Infrastructure;
using Belberel.Sdk.Abstractions.Services;
using Plugin.CurrentActivity;

namespace Belberel.Sdk.XF.Droid
{
    public class IncomingCallReceiver : BroadcastReceiver
    {
        private bool callOccuredWhenAppWasInBackground;

        public override void OnReceive(Context context, Intent intent)
        {
            if (intent == null || intent.Extras == null || AppContainer.Container == null)
            {
                return;
            }

            string state = intent.GetStringExtra("state");

            if (string.IsNullOrWhiteSpace(state))
            {
                return;
            }

            // Any state other than ringing or idle, such as off-hook, sends no event and leaves
            // the flag as it is.
            if (state == TelephonyManager.ExtraStateRinging)
            {
                BelberelMainActivity currentActivity = CrossCurrentActivity.Current.Activity as BelberelMainActivity;

                // When the current activity is not a BelberelMainActivity, the flag keeps its
                // earlier value.
                if (currentActivity != null && !currentActivity.IsActive)
                {
                    callOccuredWhenAppWasInBackground = true;
                }

                using (var scope = AppContainer.Container.BeginLifetimeScope())
                {
                    scope.Resolve<IPlayerEventFactory>().ExecuteAsync("OnIncommingCallRing");
                }
            }
            else if (state == TelephonyManager.ExtraStateIdle)
            {
                if (callOccuredWhenAppWasInBackground)
                {
                    callOccuredWhenAppWasInBackground = false;
                    return;
                }

                using (var scope = AppContainer.Container.BeginLifetimeScope())
                {
                    scope.Resolve<IPlayerEventFactory>().ExecuteAsync("OnIncommingCallEnd");
                }
            }
        }
    }
}
