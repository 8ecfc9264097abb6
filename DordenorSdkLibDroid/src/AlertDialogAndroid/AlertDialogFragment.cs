/*
 * Builds an Android alert dialog from an AlertDialogModel and reports the user's choice through
 * the model's TaskCompletionSource, so a caller awaiting that task gets true for the positive
 * button and false for the negative button, a tap outside or a cancel. The model must be assigned
 * to the property before the dialog is created, because NewInstance only stores the bundle. When
 * the model carries an InputLayout, the dialog also shows a text field and copies its text into
 * InputAlertResult before completing. Because TrySetResult is used everywhere, the first outcome
 * wins and later ones are ignored.
 */
using Android.App;
using Android.OS;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Support.V7.App;
using Android.Support.Design.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Plugin.CurrentActivity;

namespace Dordenor.Sdk.Lib.Droid.AlertDialogAndroid
{
    public class AlertDialogFragment : DialogFragment
    {
        public AlertDialogModel AlertDialogModel { get; set; }

        public static AlertDialogFragment NewInstance(Bundle bundle)
        {
            var fragment = new AlertDialogFragment {Arguments = bundle};
            return fragment;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The builder is tied to the activity the CurrentActivity plugin reports as current,
            // and to the library's dialog theme.
            var builder = new Android.Support.V7.App.AlertDialog.Builder(CrossCurrentActivity.Current.Activity,  Resource.Style.DordenorAlertDialogLayoutTheme);
            // Without a model, the dialog only has the theme, with no title, message or buttons.
            if (AlertDialogModel == null)
                return builder.Create();

            if (!string.IsNullOrEmpty(AlertDialogModel.Title))
            {
                builder.SetTitle(AlertDialogModel.Title);
                // The custom view replaces the plain title set just above, so the title keeps this
                // fragment's size and style.
                builder.SetCustomTitle(CreateCustomTitleView());
            }

            // Holds the message first and, in input mode, the input frame below it.
            var layout = new LinearLayout(Application.Context)
                       {Orientation = Orientation.Vertical};

            layout.AddView(CreateCustomMessageView());

            // The negative button is always registered; it runs NegativeAction before completing
            // with false.
            builder.SetNegativeButton(AlertDialogModel.NegativeButtonText, (sender, args) =>
            {
                AlertDialogModel.NegativeAction?.Invoke();
                AlertDialogModel.TaskCompletionSource.TrySetResult(false);
            });

            // A blank positive text leaves the dialog with the negative button only.
            if (!string.IsNullOrWhiteSpace(AlertDialogModel.PositiveButtonText))
            {
                if (AlertDialogModel.InputLayout != null)
                {
                    // Clearing the frame first keeps TextInputLayout from being added twice, since
                    // Android throws when a view that already has a parent is added again.
                    AlertDialogModel.InputLayout.RemoveAllViews();
                    AlertDialogModel.InputLayout.AddView(AlertDialogModel.TextInputLayout);
                    AlertDialogModel.EditTextView.RequestFocus();
                    
                    layout.AddView(AlertDialogModel.InputLayout);

                    builder.SetPositiveButton(AlertDialogModel.PositiveButtonText, (sender, args) =>
                    {
                        AlertDialogModel.InputAlertResult.IsOk = true;
                        // The text is read when the button is clicked, so it holds what the user
                        // typed. PositiveAction is not run on this path.
                        AlertDialogModel.InputAlertResult.InputValue = AlertDialogModel.EditTextView.Text;
                        AlertDialogModel.TaskCompletionSource.TrySetResult(true);
                    });
                }
                else
                {
                    builder.SetPositiveButton(AlertDialogModel.PositiveButtonText, (sender, args) =>
                    {
                        AlertDialogModel.PositiveAction?.Invoke();
                        AlertDialogModel.TaskCompletionSource.TrySetResult(true);
                    });
                }
            }


            builder.SetView(layout);

            var dialog = builder.Create();
            // A touch outside cancels the dialog, which leads to OnCancel and a false result.
            dialog.SetCanceledOnTouchOutside(true);

            if (AlertDialogModel.InputLayout != null)
            {
                // Lets the window shrink when the keyboard opens, so the text field stays visible.
                dialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            }

            return dialog;
        }

        public override void OnCancel(IDialogInterface dialog)
        {
            // If a button already completed the task, this call does nothing, so the button's
            // result stands.
            AlertDialogModel?.TaskCompletionSource.TrySetResult(false);
            base.OnCancel(dialog);
        }

        TextView CreateCustomTitleView()
        {
            var textView = new TextView(Application.Context);
            // Title text is 10 points and bold, slightly larger than the 8 point message.
            textView.SetTextSize(ComplexUnitType.Pt, 10f);
            textView.SetText(AlertDialogModel.Title, TextView.BufferType.Normal);
            textView.SetTypeface(Typeface.DefaultBold, TypefaceStyle.Normal);

            // Before API 23 only the overload that takes a context exists, so the current activity
            // is passed.
            if ((int) Build.VERSION.SdkInt < 23)
            {
                textView.SetTextAppearance(CrossCurrentActivity.Current.Activity, Resource.Style.DordenorAlertDialogTextStyle);
            }
            else
            {
                textView.SetTextAppearance(Resource.Style.DordenorAlertDialogTextStyle);
            }

            // Converts 20 dp to pixels, e.g. a density of 2.0 gives 40 px. Bottom padding is 0
            // because the message view's top padding already separates them.
            var padding = (int)(Application.Context.Resources.DisplayMetrics.Density * 20f);
            textView.SetPadding(padding, padding, padding, 0);

            return textView;
        }

        TextView CreateCustomMessageView()
        {
            var textView = new TextView(Application.Context);
            textView.SetTextSize(ComplexUnitType.Pt, 8f);
            textView.SetText(AlertDialogModel.Message, TextView.BufferType.Normal);
            textView.SetTypeface(Typeface.Default, TypefaceStyle.Normal);

            if ((int) Build.VERSION.SdkInt < 23)
            {
                textView.SetTextAppearance(CrossCurrentActivity.Current.Activity, Resource.Style.DordenorAlertDialogTextStyle);
            }
            else
            {
                textView.SetTextAppearance(Resource.Style.DordenorAlertDialogTextStyle);
            }

            var padding = (int)(Application.Context.Resources.DisplayMetrics.Density * 20f);
            // Padding is on all four sides, unlike the title, so the message is spaced from the
            // buttons below it too.
            textView.SetPadding(padding, padding, padding, padding);

            return textView;
        }
    }
}
