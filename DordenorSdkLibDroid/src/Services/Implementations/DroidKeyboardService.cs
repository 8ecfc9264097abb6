/*
 * Tracks the soft keyboard by listening to global layout passes of the current activity's decor
 * view, deriving its height from the visible frame and raising shown, hidden and height-changed
 * events. The listener is attached in the constructor, detached when StateManager reports a pause
 * and reattached on resume, and a flag keeps it from being added twice. Dispose unhooks both the
 * app-state handlers and the layout listener.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Dordenor.Sdk.Abstractions.Helpers;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;
using Plugin.CurrentActivity;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidKeyboardService : IKeyboardService, IDisposable
    {
        private bool disposed;
        private bool isGlobalListenerAdded;
        private double heightOfKeyboard;

        /// <summary>
        /// Fetched anew from the current activity on each access.
        /// </summary>
        private InputMethodManager InputMethodManager
        {
            get
            {
                var activity = CrossCurrentActivity.Current.Activity;
                return activity.GetSystemService(Context.InputMethodService) as InputMethodManager;
            }
        }

        public DroidKeyboardService()
        {
            StateManager.AppPaused  += this.StateManager_AppPaused;
            StateManager.AppResumed += this.StateManager_AppResumed;

            this.AddGlobalLayoutListener();
        }

        public double HeightOfKeyboard
        {
            get { return this.heightOfKeyboard; }
            set
            {
                // Raises the event only when the value moves by more than 0.00001, so layout
                // passes with the same height stay silent; handlers run before the field is
                // updated.
                if (Math.Abs(value - this.heightOfKeyboard) > 0.00001)
                {
                    this.OnKeyboardHeightChanged?.Invoke(this, new KeyboardHeightChangedEventArgs(value));
                }

                this.heightOfKeyboard = value;
            }
        }

        public event EventHandler OnKeyboardShown;
        public event EventHandler OnKeyboardHidden;
        public event EventHandler<KeyboardHeightChangedEventArgs> OnKeyboardHeightChanged;

        public void HideKeyboard()
        {
            if (this.InputMethodManager == null)
                return;

            // CurrentFocus may be null, giving a null token; focus is then cleared from the whole
            // decor view.
            var windowToken = CrossCurrentActivity.Current.Activity.CurrentFocus?.WindowToken;

            this.InputMethodManager.HideSoftInputFromWindow(windowToken, HideSoftInputFlags.None);
            CrossCurrentActivity.Current.Activity.Window.DecorView.ClearFocus();
        }

        private void StateManager_AppResumed()
        {
            this.AddGlobalLayoutListener();
        }

        private void StateManager_AppPaused()
        {
            this.RemoveGlobalLayoutListener();
        }

        /// <summary>
        /// The isGlobalListenerAdded flag makes repeated calls harmless.
        /// </summary>
        private void AddGlobalLayoutListener()
        {
            if (this.isGlobalListenerAdded == true) return;

            CrossCurrentActivity.Current.Activity.Window.DecorView.ViewTreeObserver.GlobalLayout += ViewTreeObserver_GlobalLayout;
            this.isGlobalListenerAdded = true;
        }

        private void RemoveGlobalLayoutListener()
        {
            if (this.isGlobalListenerAdded == false) return;

            CrossCurrentActivity.Current.Activity.Window.DecorView.ViewTreeObserver.GlobalLayout -= ViewTreeObserver_GlobalLayout;
            this.isGlobalListenerAdded = false;
        }

        /// <summary>
        /// Height is updated on every layout pass; shown and hidden fire only when IsAcceptingText
        /// changes relative to previousInputState, so each fires once per change.
        /// </summary>
        private void ViewTreeObserver_GlobalLayout(object sender, EventArgs e)
        {
            this.SetKeyboardSize();

            if (this.InputMethodManager.IsAcceptingText && this.previousInputState == ViewStates.Gone)
            {
                this.OnKeyboardShown?.Invoke(this, EventArgs.Empty);
                this.previousInputState = ViewStates.Visible;

                return;
            }
            if (!this.InputMethodManager.IsAcceptingText && this.previousInputState == ViewStates.Visible)
            {
                this.OnKeyboardHidden?.Invoke(this, EventArgs.Empty);
                this.previousInputState = ViewStates.Gone;
            }
        }

        private void SetKeyboardSize()
        {
            var contentParentView = CrossCurrentActivity.Current.Activity.Window.DecorView;

            var scale = CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics.Density;

            Android.Graphics.Rect rect = new Android.Graphics.Rect();
            contentParentView.GetWindowVisibleDisplayFrame(rect);
            // Keyboard height in dp is the root height minus the visible frame bottom, over
            // density: root 2000 px, bottom 1200 px, density 2.0 gives 400 dp.
            this.HeightOfKeyboard = (contentParentView.RootView.Height - rect.Bottom) / scale;
        }

        /// <summary>
        /// Starts as Gone, so the first layout pass that accepts text counts as a show.
        /// </summary>
        ViewStates previousInputState = ViewStates.Gone;

        /// <summary>
        /// Only the disposing path unhooks handlers; the flag turns a second Dispose into a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed) return;
            if (disposing)
            {
                StateManager.AppPaused  -= this.StateManager_AppPaused;
                StateManager.AppResumed -= this.StateManager_AppResumed;
                RemoveGlobalLayoutListener();
            }

            this.disposed = true;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
