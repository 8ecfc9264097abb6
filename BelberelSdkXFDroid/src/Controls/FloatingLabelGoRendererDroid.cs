/*
 * Renders the shared FloatingLabelGo control on Android as a TextInputLayout inflated from a
 * layout resource, and the text lives in its inner EditText. When an element is attached, the
 * renderer builds the native view, pushes each element property into it, then subscribes to text
 * and focus events. Later property changes are routed to the matching setter. Text flows both
 * ways, and a flag stops an element-driven change from being written back by the echoed
 * TextChanged event.
 */
using Android.App;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Dordenor.Sdk.XF.Droid.Extensions;
using Belberel.Sdk.XF.Controls;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;
using RelativeLayout = Xamarin.Forms.RelativeLayout;

[assembly: ExportRenderer(typeof(Belberel.Sdk.XF.Controls.FloatingLabelGo), typeof(Belberel.Sdk.XF.Droid.Controls.FloatingLabelGoRendererDroid))]


namespace Belberel.Sdk.XF.Droid.Controls
{
	public class FloatingLabelGoRendererDroid : Xamarin.Forms.Platform.Android.AppCompat.ViewRenderer<FloatingLabelGo, TextInputLayout>
	{
		/// <summary>
		/// Never shown on screen; it only supplies the theme's default text and hint colors when
		/// the element asks for Color.Default.
		/// </summary>
		EditText defaultEditTextForValues;
		/// <summary>
		/// True only while SetText assigns the EditText, so the TextChanged raised by that
		/// assignment does not write the text back to the element.
		/// </summary>
		bool preventTextLoop;

		protected override void OnElementChanged(ElementChangedEventArgs<FloatingLabelGo> e)
		{
			base.OnElementChanged(e);

			// Handlers are removed from the outgoing EditText before a new native control replaces
			// it.
			if (e.OldElement != null)
			{
				Control.EditText.TextChanged -= EditTextOnTextChanged;
				Control.EditText.FocusChange -= EditTextFocusChange;
			}

			if (e.NewElement != null)
			{
				var textInputLayout = CreateNativeControl();

				SetNativeControl(textInputLayout);

				// Must exist before SetTextColor and SetHintColor run, since both read its colors.
				this.defaultEditTextForValues = new EditText(Context);

				SetText();
				SetHintText();
				SetTextColor();
				SetBackgroundColor();
				SetHintColor();
				SetIsPassword();
				SetKeyboard();

				// Subscribed only after the initial values are applied, so those setters raise no
				// element callbacks.
				Control.EditText.TextChanged += EditTextOnTextChanged;
				Control.EditText.FocusChange += EditTextFocusChange;
			}
		}

		/// <summary>
		/// Flips state instead of reading the event's focus flag: each change calls FocusEnded if
		/// IsFocusedOn was true, else FocusStarted. If either callback is unset, nothing is called
		/// and IsFocusedOn is left unchanged.
		/// </summary>
		void EditTextFocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
		{
			if (Element.FocusEnded == null || Element.FocusStarted == null)
			{
				return;
			}

			if (Element.IsFocusedOn)
			{
				Element.FocusEnded();
				Element.IsFocusedOn = false;
			}
			else
			{
				Element.FocusStarted();
				Element.IsFocusedOn = true;
			}			
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			if (e.PropertyName == Entry.PlaceholderProperty.PropertyName)
			{
				SetHintText();
			}
			else if (e.PropertyName == Entry.TextColorProperty.PropertyName)
			{
				SetTextColor();
			}
			else if (e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName)
			{
				SetBackgroundColor();
			}
			else if (e.PropertyName == Entry.IsPasswordProperty.PropertyName)
			{
				SetIsPassword();
			}
			else if (e.PropertyName == Entry.TextProperty.PropertyName)
			{
				SetText();
			}
			else if (e.PropertyName == Entry.PlaceholderColorProperty.PropertyName)
			{
				SetHintColor();
			}
			else if (e.PropertyName == InputView.KeyboardProperty.PropertyName)
			{
				SetKeyboard();
			}
		}

		void ElementOnHideKeyboard(object sender, EventArgs eventArgs)
		{
			((InputMethodManager)Android.App.Application.Context.GetSystemService("input_method"))
				.HideSoftInputFromWindow(Control.EditText.WindowToken, HideSoftInputFlags.None);
		}

		void SetIsPassword()
		{
			// In OnElementChanged, SetKeyboard runs after this and assigns InputType again.
			if (Element.IsPassword)
			{
				Control.EditText.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
				Control.EditText.TransformationMethod = Android.Text.Method.PasswordTransformationMethod.Instance;
			}
			else
			{
				Control.EditText.InputType = InputTypes.ClassText;
			}
		}

		void SetBackgroundColor()
		{
			this.Control.SetBackgroundColor(Element.BackgroundColor.ToAndroid());
		}

		void SetHintText()
		{
			this.Control.Hint = Element.Placeholder;
		}

		void SetHintColor()
		{
			if (Element.PlaceholderColor == Color.Default)
			{
				this.Control.EditText.SetHintTextColor(this.defaultEditTextForValues.HintTextColors);
			}
			else
			{
				this.Control.EditText.SetHintTextColor(Element.PlaceholderColor.ToAndroid());
			}
		}

		void SetTextColor()
		{
			if (Element.TextColor == Color.Default)
			{
				this.Control.EditText.SetTextColor(this.defaultEditTextForValues.TextColors);
			}
			else
			{
				this.Control.EditText.SetTextColor(Element.TextColor.ToAndroid());
			}
		}

		void SetKeyboard()
		{
			Control.EditText.InputType = Element.Keyboard.ToNative();
		}

		protected override TextInputLayout CreateNativeControl()
		{
			// Inflated with no parent; the layout must contain a view with id textInputEdit.
			TextInputLayout inputLayout = (TextInputLayout)LayoutInflater.From(Context).Inflate(Resource.Layout.text_input_layout, null);

			Android.Views.View editText = inputLayout.FindViewById(Resource.Id.textInputEdit);

			// ContentDescription is set only when AutomationId has non-whitespace characters.
			if (!string.IsNullOrWhiteSpace(Element.AutomationId))
			{
				editText.ContentDescription = Element.AutomationId;
			}

			return inputLayout;

		}

		void EditTextOnTextChanged(object sender, Android.Text.TextChangedEventArgs args)
		{
			// The caret is read before Element.Text is assigned, because that assignment re-enters
			// SetText through OnElementPropertyChanged.
			var selectionStart = Control.EditText.SelectionStart;

			if (!this.preventTextLoop)
			{
				Element.Text = (args.Text).ToString();
			}

			if (Element == null || string.IsNullOrWhiteSpace(Element.Text))
			{
				return;
			}

			// Clamps the caret to the text length, so a caret at 8 with a 5-character text goes to
			// 5.
			int cursorPosition = (selectionStart > Element.Text.Length) ? Element.Text.Length : selectionStart;


			this.Control.EditText.SetSelection(cursorPosition);
		}

		void SetText()
		{
			this.preventTextLoop = true;

			// Identical text is not reassigned, which avoids another TextChanged and a caret
			// reset.
			if (Control.EditText.Text != Element.Text)
			{
				Control.EditText.Text = Element.Text;
			}

			this.preventTextLoop = false;
		}

		protected override void Dispose(bool disposing)
		{
			// Control is null if no element was ever attached.
			if (Control?.EditText != null)
			{
				Control.EditText.TextChanged -= EditTextOnTextChanged;
				Control.EditText.FocusChange -= EditTextFocusChange;
			}
			
			base.Dispose(disposing);
		}
	}
}
