/*
 * Measures the status bar and shows or hides it by toggling the fullscreen window flag on the
 * current activity. Each method returns early, or 0, when no activity is current, and window
 * changes are posted to the main thread through the injected thread service.
 */
using System;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Lib.Droid.Utils;
using Plugin.CurrentActivity;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidStatusBarService : IStatusBarService
    {
        private readonly IThreadService threadService;
        public DroidStatusBarService(IThreadService threadService)
        {
            this.threadService = threadService;
        }

        public double GetStatusBarHeightInDIu()
        {
            // Pixels over system density: 72 px at 3.0 gives 24.
            return GetStatusBarHeightInPixels() / Resources.System.DisplayMetrics.Density;
        }

        public double GetStatusBarHeightInPixels()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            if (activity == null ) return 0;
            using (Rect rectangle = new Rect())
            {
                activity.Window.DecorView.GetWindowVisibleDisplayFrame(rectangle);
                // The visible frame's top edge is taken as the status bar height.
                return rectangle.Top;
            }
        }

        public void HideStatusBar()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            if (activity == null) return;
            this.threadService.BeginInvokeOnMainThread(() =>
            {
                var attrs = activity.Window.Attributes;
                // Attributes are read, changed and assigned back so the window applies them;
                // hiding sets Fullscreen and showing clears only that bit, leaving other flags as
                // they were.
                attrs.Flags |= WindowManagerFlags.Fullscreen;
                activity.Window.Attributes = attrs;
            });
        }

        public void ShowStatusBar()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            if (activity == null) return;
            this.threadService.BeginInvokeOnMainThread(() =>
            {
                var attrs = activity.Window.Attributes;
                attrs.Flags &= ~WindowManagerFlags.Fullscreen;
                activity.Window.Attributes = attrs;
            });
        }
    }
}
