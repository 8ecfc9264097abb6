/*
 * 008's phone-state receiver: a ringing and then idle phone reach the player as call events, but a call that rang while
 * the app was in the background ends without one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Telephony;
using Autofac;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Lib.Droid.AppStart;
using Belberel.Sdk.Portable.AppStart;
using Belberel.Sdk.XF.AppStart;
using Belberel.Sdk.XF.Droid;
using Belberel.Sdk.XF.Droid.AppStart;
using Dordenor.Sdk.Lib.Droid.AppStart;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.XF.AppStart;
using Dordenor.Sdk.XF.Droid.AppStart;
using Jaldavel.Tests.Portable;
using Plugin.CurrentActivity;
using Xunit;

namespace Jaldavel.Tests.BelberelXFDroid
{
    [Collection("AppStart")]
    public class IncomingCallReceiverTests
    {
        [Fact]
        public void RingingThenIdleGivesCallRingAndCallEndEvents()
        {
            Assert.Equal(new[] { "OnIncommingCallRing", "OnIncommingCallEnd" }, Call(stopActivity: false));
        }

        [Fact]
        public void CallRingingWhileActivityStoppedEndsWithoutEvent()
        {
            Assert.Equal(new[] { "OnIncommingCallRing" }, Call(stopActivity: true));
        }

        private static List<string> Call(bool stopActivity)
        {
            var previous = (AppContainer.Container, CrossCurrentActivity.Current.Activity);
            var activity = new BelberelMainActivity();
            var instrumentation = new Instrumentation();
            instrumentation.CallActivityOnStart(activity);
            if (stopActivity)
            {
                instrumentation.CallActivityOnStop(activity);
            }

            var events = new RecordingPlayerEventFactory();
            using (var container = PortableContainer.Build("en", b =>
            {
                b.RegisterModule(new DordenorSdkXfModule());
                b.RegisterModule(new BelberelSdkPortableModule());
                b.RegisterModule(new BelberelSdkXfModule());
                b.RegisterModule(new DordenorSdkLibDroidModule());
                b.RegisterModule(new DordenorSdkXfDroidModule());
                b.RegisterModule(new BelberelSdkLibDroidModule());
                b.RegisterModule(new BelberelSdkXfDroidModule());
                b.RegisterInstance(events).As<IPlayerEventFactory>();
            }))
            {
                (AppContainer.Container, CrossCurrentActivity.Current.Activity) = (container, activity);
                try
                {
                    var receiver = new IncomingCallReceiver();
                    receiver.OnReceive(activity, new Intent(TelephonyManager.ActionPhoneStateChanged).PutExtra("state", TelephonyManager.ExtraStateRinging));
                    receiver.OnReceive(activity, new Intent(TelephonyManager.ActionPhoneStateChanged).PutExtra("state", TelephonyManager.ExtraStateIdle));
                }
                finally
                {
                    (AppContainer.Container, CrossCurrentActivity.Current.Activity) = previous;
                }
            }

            return events.Keys;
        }

        private class RecordingPlayerEventFactory : IPlayerEventFactory
        {
            public List<string> Keys { get; } = new List<string>();

            public Task ExecuteAsync(string eventKey)
            {
                this.Keys.Add(eventKey);
                return Task.CompletedTask;
            }

            public Task ExecuteAsync<T>(string eventKey, T parameter) => this.ExecuteAsync(eventKey);
        }
    }
}
