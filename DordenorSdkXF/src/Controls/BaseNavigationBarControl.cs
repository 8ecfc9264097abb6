/*
 * A base for navigation bars: a Grid with bindable properties for a title, a left button
 * (visibility, text, command) and a right button (visibility, text, command, enabled state). No
 * child views are created here, so these values take effect only through views that bind to them.
 * Each CLR setter skips equal values. Otherwise it stores the value with SetValue and raises
 * OnPropertyChanged under the property name.
 */
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Controls
{
	public class BaseNavigationBarControl : Grid
    {
		/// <summary>
		/// The left button defaults to visible, while the right button's visibility and enabled
		/// state default to false.
		/// </summary>
		public static readonly BindableProperty IsVisibleLeftButtonProperty =
			BindableProperty.Create(nameof(IsVisibleLeftButton), typeof(bool), typeof(BaseNavigationBarControl), true);

		public bool IsVisibleLeftButton
		{
			get { return (bool)GetValue(IsVisibleLeftButtonProperty); }
			// Bindings and styles write through SetValue directly, so this equality check and the
			// explicit notification run only when the property is assigned in code.
			set
			{
				if (IsVisibleLeftButton == value)
				{
					return;
				}

				SetValue(IsVisibleLeftButtonProperty, value);
				OnPropertyChanged(nameof(IsVisibleLeftButton));
			}
		}

		/// <summary>
		/// This is typed as Command rather than ICommand, so only a Command instance or a subclass
		/// of it can be stored.
		/// </summary>
		public static readonly BindableProperty CommandLeftButtonProperty =
			BindableProperty.Create(nameof(CommandLeftButton), typeof(Command), typeof(BaseNavigationBarControl), default(Command));

		public Command CommandLeftButton
		{
			get { return (Command)GetValue(CommandLeftButtonProperty); }
			set
			{
				if (Equals(CommandLeftButton, value))
				{
					return;
				}

				SetValue(CommandLeftButtonProperty, value);
				OnPropertyChanged(nameof(CommandLeftButton));
			}
		}

		public static readonly BindableProperty TextLeftButtonProperty =
			BindableProperty.Create(nameof(TextLeftButton), typeof(string), typeof(BaseNavigationBarControl), string.Empty);

		public string TextLeftButton
		{
			get { return (string)GetValue(TextLeftButtonProperty); }
			set
			{
				// The ordinal comparison treats text that differs only in case as a change; for
				// example, "Back" and "back" count as different.
				if (string.Equals(TextLeftButton, value, System.StringComparison.Ordinal))
				{
					return;
				}

				SetValue(TextLeftButtonProperty, value);
				OnPropertyChanged(nameof(TextLeftButton));
			}
		}
		public static readonly BindableProperty TextTitleProperty =
			BindableProperty.Create(nameof(TextTitle), typeof(string), typeof(BaseNavigationBarControl), string.Empty);

		public string TextTitle
		{
			get { return (string)GetValue(TextTitleProperty); }
			set
			{
				if (string.Equals(TextTitle, value, System.StringComparison.Ordinal))
				{
					return;
				}

				SetValue(TextTitleProperty, value);
				OnPropertyChanged(nameof(TextTitle));
			}
		}

		/// <summary>
		/// The field name differs from the property, but the property is registered under the name
		/// TextRightButton, which is the name bindings look up.
		/// </summary>
		public static readonly BindableProperty TextRightProperty =
			BindableProperty.Create(nameof(TextRightButton), typeof(string), typeof(BaseNavigationBarControl), string.Empty);

		public string TextRightButton
		{
			get { return (string)GetValue(TextRightProperty); }
			set
			{
				if (string.Equals(TextRightButton, value, System.StringComparison.Ordinal))
				{
					return;
				}

				SetValue(TextRightProperty, value);
				OnPropertyChanged(nameof(TextRightButton));
			}
		}
		public static readonly BindableProperty CommandRightButtonProperty =
			BindableProperty.Create(nameof(CommandRightButton), typeof(Command), typeof(BaseNavigationBarControl), default(Command));

		public Command CommandRightButton
		{
			get { return (Command)GetValue(CommandRightButtonProperty); }
			set
			{
				if (Equals(CommandRightButton, value))
				{
					return;
				}

				SetValue(CommandRightButtonProperty, value);
				OnPropertyChanged(nameof(CommandRightButton));
			}
		}
		public static readonly BindableProperty IsVisibleRightButtonProperty =
			BindableProperty.Create(nameof(IsVisibleRightButton), typeof(bool), typeof(BaseNavigationBarControl), default(bool));

		public bool IsVisibleRightButton
		{
			get { return (bool)GetValue(IsVisibleRightButtonProperty); }
			set
			{
				if (IsVisibleRightButton == value)
				{
					return;
				}

				SetValue(IsVisibleRightButtonProperty, value);
				OnPropertyChanged(nameof(IsVisibleRightButton));
			}
		}

		/// <summary>
		/// This is kept separate from IsVisibleRightButton, so a visible right button can also be
		/// marked disabled.
		/// </summary>
		public static readonly BindableProperty IsEnabledRightButtonProperty =
			BindableProperty.Create(nameof(IsEnabledRightButton), typeof(bool), typeof(BaseNavigationBarControl), default(bool));

		public bool IsEnabledRightButton
		{
			get { return (bool)GetValue(IsEnabledRightButtonProperty); }
			set
			{
				if (IsEnabledRightButton == value)
				{
					return;
				}

				SetValue(IsEnabledRightButtonProperty, value);
				OnPropertyChanged(nameof(IsEnabledRightButton));
			}
		}
	}
}
