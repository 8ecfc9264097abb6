/*
 * Shows short, long or custom-duration toasts from any thread by posting their creation and
 * display to the main thread through the injected thread service. The toast field holds the latest
 * standard toast, while a timed toast is kept visible by its own countdown timer.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Lib.Droid.Infrastructure;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidToastService : IToastService
    {
        private readonly IThreadService threadService;

        private Toast toast;

        public DroidToastService(IThreadService threadService)
        {
            this.threadService = threadService;
            // An empty toast is made at construction; each standard ShowToast replaces it with a
            // new one.
            this.toast = Toast.MakeText(Application.Context, string.Empty, ToastLength.Short);
        }

        public void ShowToast(string message)
        {
            this.threadService.BeginInvokeOnMainThread(() =>
            {
                this.toast = Toast.MakeText(Application.Context, message, ToastLength.Short);
                this.toast.Show();
            });
        }

        public void ShowToast(string message, Dordenor.Sdk.Abstractions.Data.ToastLength toastLength)
        {
            ToastLength length;
            // The enum is mapped before posting, so an unknown value throws on the caller's
            // thread.
            switch (toastLength)
            {
                case Dordenor.Sdk.Abstractions.Data.ToastLength.Short:
                    length = ToastLength.Short;
                    break;

                case Dordenor.Sdk.Abstractions.Data.ToastLength.Long:
                    length = ToastLength.Long;
                    break;

                default:
                    throw new ArgumentException("ERROR: Incorrect toast length");
            }

            this.threadService.BeginInvokeOnMainThread(() =>
            {
                this.toast = Toast.MakeText(Application.Context, message, length);
                this.toast.Show();
            });
        }

        /// <summary>
        /// Shows a long toast, re-shows it on each one-second tick and cancels it when the
        /// countdown ends: 3500 ms gives ticks about a second apart and a cancel near 3.5 s.
        /// </summary>
        public void ShowToast(string message, int durationMs)
        {
            this.threadService.BeginInvokeOnMainThread(() =>
            {
                var timedToast = Toast.MakeText(Application.Context, message, ToastLength.Long);
                var toastCountDown = new ToastCountDownTimer(timedToast, durationMs, 1000);

                timedToast.Show();
                toastCountDown.Start();
            });
        }

        /// <summary>
        /// CountDownTimer subclass that keeps one toast on screen for the whole duration.
        /// </summary>
        private class ToastCountDownTimer : CountDownTimer
        {
            private Toast toastToShow;

            public ToastCountDownTimer(Toast toastToShow, long millisInFuture, long countDownInterval) : base(millisInFuture, countDownInterval)
            {
                this.toastToShow = toastToShow;
            }

            public override void OnFinish()
            {
                this.toastToShow.Cancel();
            }

            public override void OnTick(long millisUntilFinished)
            {
                this.toastToShow.Show();
            }
        }
    }
}
