/*
 * Carries everything AlertDialogFragment needs to show one dialog: texts, button callbacks,
 * optional input views, InputAlertResult for entered text, and the TaskCompletionSource that
 * reports which way the dialog closed.
 */
using System;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Lib.Droid.AlertDialogAndroid
{
    public class AlertDialogModel
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string PositiveButtonText { get; set; }
        public string NegativeButtonText { get; set; }
        public FrameLayout InputLayout { get; set; }
        public EditText EditTextView { get; set; }
        public Android.Support.Design.Widget.TextInputLayout TextInputLayout { get; set; }
        public TaskCompletionSource<bool> TaskCompletionSource { get; set; }
        public InputAlertResult InputAlertResult { get; set; }
        public Action NegativeAction { get; set; }
        public Action PositiveAction { get; set; }
    }
}
