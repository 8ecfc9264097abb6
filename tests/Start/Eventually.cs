/*
 * Waits for what the app does on its own threads (navigation, animation, alerts) to show, for at most ten seconds, and
 * answers the alert that a job waits on.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Xunit;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace Jaldavel.Tests.Start
{
    public static class Eventually
    {
        public static async Task<bool> Holds(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
            {
                await Task.Delay(50);
            }

            return condition();
        }

        // Taps the button of the alert that the job shows and gives the alert and the job's result; fails when no alert
        // shows or the job does not end once the alert is answered.
        public static async Task<(AlertDialog Alert, T Result)> AnswerAlertAsync<T>(Task<T> job, DialogButtonType button)
        {
            Assert.True(await Holds(() => Dialog.Showing.Length > 0), "No alert shown.");
            var alert = (AlertDialog)Dialog.Showing.Single();
            alert.Click(button);
            return (alert, await job.WaitAsync(TimeSpan.FromSeconds(10)));
        }
    }
}
