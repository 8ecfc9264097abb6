/*
 * Shows modal alert and text-input dialogs on the current activity and lets callers await the
 * user's answer. Each public method builds an AlertDialogModel holding a TaskCompletionSource,
 * gives it to a new AlertDialogFragment, and shows the fragment on the UI thread. It then awaits
 * that source's task and dismisses the fragment on the UI thread again. The task is completed
 * through the model when the dialog finishes, or with false here when showing throws
 * IllegalStateException, so the caller's await cannot hang on a dialog that never appeared.
 */
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Helpers;
using Dordenor.Sdk.Lib.Droid.AlertDialogAndroid;
using Dordenor.Sdk.Lib.Droid.Infrastructure;
using Dordenor.Sdk.Abstractions.Services;
using Plugin.CurrentActivity;
using Java.Lang;
using System.Threading.Tasks;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidAlertService : IAlertService
    {
        /// <summary>
        /// Single-button form: delegates to the callback overload with cancel as the negative text,
        /// an empty positive text and no actions, and discards the result.
        /// </summary>
        public async Task DisplayAlertAsync(string title, string message, string cancel)
        {
            await this.DisplayAlertAsync(title, message, cancel, string.Empty, null, null);
        }

        /// <summary>
        /// Returns the bool that completes the model's TaskCompletionSource; false when the dialog
        /// could not be shown.
        /// </summary>
        public async Task<bool> DisplayAlertAsync(string title, string message, string ok, string cancel)
        {
            var tcs = new TaskCompletionSource<bool>();

            // The transaction is created here and committed by Show inside the UI-thread callback;
            // it joins the back stack only when the manager allows it.
            var ft = CrossCurrentActivity.Current.Activity.FragmentManager.BeginTransaction();
            if (ft.IsAddToBackStackAllowed)
                ft.AddToBackStack(null);

            AlertDialogFragment alert = AlertDialogFragment.NewInstance(null);
            alert.AlertDialogModel = new AlertDialogModel
            {
                Title                 = title,
                Message               = message,
                PositiveButtonText    = ok,
                NegativeButtonText    = cancel,
                TaskCompletionSource  = tcs
            };

            // Show must run on the UI thread; an IllegalStateException there is turned into a
            // false result rather than leaving the awaiting caller blocked.
            CrossCurrentActivity.Current.Activity.RunOnUiThread(() =>
            {
                try
                {
                    alert.Show(ft, "dialog");
                }
                catch (IllegalStateException)
                {
                    tcs.TrySetResult(false);
                }
            });

            // Resumes only once the dialog side or the catch above has set the result.
            var kk = await alert.AlertDialogModel.TaskCompletionSource.Task;

            // Dismissal is posted back to the UI thread; the state-loss variant and the empty
            // catch keep a late dismiss from throwing after the activity has saved its state.
            CrossCurrentActivity.Current.Activity.RunOnUiThread(() =>
            {
                try
                {
                    alert.DismissAllowingStateLoss();
                }
                catch (IllegalStateException)
                {
                }
            });

            return kk;
        }

        /// <summary>
        /// Same flow as the bool overload, but the button callbacks travel in the model and the
        /// awaited result is ignored.
        /// </summary>
        public async Task DisplayAlertAsync(string title, string message, string negativeText, string positiveText, System.Action negativeAction, System.Action positiveAction)
        {
            var tcs = new TaskCompletionSource<bool>();

            var ft = CrossCurrentActivity.Current.Activity.FragmentManager.BeginTransaction();
            if (ft.IsAddToBackStackAllowed)
                ft.AddToBackStack(null);

            AlertDialogFragment alert    = AlertDialogFragment.NewInstance(null);
            alert.AlertDialogModel       = new AlertDialogModel
            {
                Title                = title,
                Message              = message,
                NegativeButtonText   = negativeText,
                PositiveButtonText   = positiveText,
                NegativeAction       = negativeAction,
                PositiveAction       = positiveAction,
                TaskCompletionSource = tcs,
            };

            CrossCurrentActivity.Current.Activity.RunOnUiThread(() =>
            {
                try
                {
                    alert.Show(ft, "dialog");
                }
                catch (IllegalStateException)
                {
                    tcs.TrySetResult(false);
                }
            });

            await alert.AlertDialogModel.TaskCompletionSource.Task;

            CrossCurrentActivity.Current.Activity.RunOnUiThread(()=>
            {
                alert.DismissAllowingStateLoss();
            });
        }

        public async Task<InputAlertResult> DisplayInputAlertAsync(string title, string message, string ok, string cancel, KeyboardType keyboardType)
        {
            return await this.DisplayInputAlertAsync(title, message, ok, cancel, keyboardType, null);
        }

        /// <summary>
        /// Builds a single-line text field inside a FrameLayout, shows it in the dialog and returns
        /// the model's InputAlertResult once the dialog's task completes.
        /// </summary>
        public async Task<InputAlertResult> DisplayInputAlertAsync(string title, string message, string ok, string cancel, KeyboardType keyboardType, string inputPlaceholder)
        {
            var isOk = false;
            var tcs = new TaskCompletionSource<bool>();

            // Maps the shared keyboard type to Android InputTypes, applied to the field below.
            InputTypes inputType = DroidKeyboardHelper.GetKeyboardInfo(keyboardType);

            FrameLayout parent = new FrameLayout(CrossCurrentActivity.Current.Activity);
            FrameLayout.LayoutParams parentLayoutParams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            // Margins are given in dp and converted to pixels: at density 2.0, 20 dp becomes 40 px
            // on each side.
            float d = Android.App.Application.Context.Resources.DisplayMetrics.Density;
            parentLayoutParams.LeftMargin = (int)(20.0f * d);
            parentLayoutParams.RightMargin = (int)(20.0f * d);

            // Inflates the library's TextInputLayout resource; the placeholder becomes its hint,
            // null when reached through the five-argument overload.
            TextInputLayout textInputLayout = (TextInputLayout)View.Inflate(parent.Context, Resource.Layout.TextInputLayout, null);
            textInputLayout.Hint = inputPlaceholder;

            EditText titleBox = (EditText)textInputLayout.FindViewById(Resource.Id.textInputEdit);
            titleBox.SetSingleLine();
            titleBox.LayoutParameters = parentLayoutParams;

            // API levels below 23 need the context-taking SetTextAppearance; 23 and above use the
            // overload without it.
            if ((int)Build.VERSION.SdkInt < 23)
            {
                //noinspection deprecation
                titleBox.SetTextAppearance(CrossCurrentActivity.Current.Activity, Resource.Style.DordenorAlertDialogTextStyle);
            }
            else
            {
                titleBox.SetTextAppearance(Resource.Style.DordenorAlertDialogTextStyle);
            }

            titleBox.Focusable = true;
            titleBox.FocusableInTouchMode = true;
            titleBox.InputType = inputType;

            parent.AddView(textInputLayout);

            var ft = CrossCurrentActivity.Current.Activity.FragmentManager.BeginTransaction();
            if (ft.IsAddToBackStackAllowed)
                ft.AddToBackStack(null);

            AlertDialogFragment alert = AlertDialogFragment.NewInstance(null);
            // The result starts with IsOk false and the field's text at build time; the same
            // object is returned after the await, so it holds whatever was written into it while
            // the dialog was open.
            alert.AlertDialogModel = new AlertDialogModel
            {
                Title                = title,
                Message              = message,
                PositiveButtonText   = ok,
                NegativeButtonText   = cancel,
                TaskCompletionSource = tcs,
                InputLayout          = parent,
                EditTextView         = titleBox,
                TextInputLayout      = textInputLayout,
                InputAlertResult     = new InputAlertResult
                {
                    IsOk       = isOk,
                    InputValue = titleBox.Text
                }
            };

            CrossCurrentActivity.Current.Activity.RunOnUiThread(() =>
            {
                try
                {
                    alert.Show(ft, "dialog");
                }
                catch (IllegalStateException)
                {
                    tcs.TrySetResult(false);
                }
            });

            await alert.AlertDialogModel.TaskCompletionSource.Task;

            CrossCurrentActivity.Current.Activity.RunOnUiThread(() =>
            {
                try
                {
                    alert.DismissAllowingStateLoss();
                }
                catch (IllegalStateException)
                {
                }
            });

            return alert.AlertDialogModel.InputAlertResult;
        }
    }
}
