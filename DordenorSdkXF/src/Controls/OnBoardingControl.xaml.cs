/*
 * A walkthrough carousel that stays hidden once the user has reached its last slide. When
 * ShowOnlyOnce is true, the property-change hook watches Position and ItemsSource. When the last
 * slide is current, it saves a flag to the device's preferences. From then on, whenever IsVisible
 * is set to true, the hook sets it back to false. GoToNextSlide and GoToPreviousSlide change
 * Position within bounds, and each change passes through that same hook.
 */
using CarouselView.FormsPlugin.Abstractions;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Controls
{
	public class OnBoardingControl : CarouselViewControl
	{
		public static readonly BindableProperty ShowOnlyOnceProperty = BindableProperty
			.Create(
				nameof(ShowOnlyOnce),
				typeof(bool),
				typeof(CarouselViewControl),
				true);

		/// <summary>
		/// Gets or sets whether onboarding should show only to the first time
		/// </summary>
		public bool ShowOnlyOnce
		{
			get => (bool)GetValue(ShowOnlyOnceProperty);
			set
			{
				if (ShowOnlyOnce == value)
				{
					return;
				}

				SetValue(ShowOnlyOnceProperty, value);

				OnPropertyChanged(nameof(ShowOnlyOnce));
			}
		}

		/// <summary>
		/// Gets whether user passed all slides or not
		/// </summary>
		public bool WasFullyShownToUser
		{
			// The flag is stored in device preferences under one fixed key, so it survives app
			// restarts and is shared by every instance of this control.
			get => Preferences.Get("WasOnBoardingShownToUser", false);
			set
			{
				if (WasFullyShownToUser == value)
				{
					return;
				}

				Preferences.Set("WasOnBoardingShownToUser", value);

				OnPropertyChanged(nameof(WasFullyShownToUser));
			}
		}

		/// <summary>
		/// Navigates to the next onBoarding position.
		/// </summary>
		public void GoToNextSlide()
		{
			if (ItemsSource == default)
			{
				return;
			}

			// Position stops at the last index: with 3 slides it stays at 2. A source with no
			// items never moves, because the bound is -1.
			if (Position < ItemsSource.GetCount() - 1)
			{
				Position += 1;
			}
		}

		/// <summary>
		/// Navigates to the previous onBoarding position.
		/// </summary>
		public void GoToPreviousSlide()
		{
			if (ItemsSource == default)
			{
				return;
			}

			// Position never drops below 0, the first slide.
			if (Position > 0)
			{
				Position -= 1;
			}
		}

		/// <summary>
		/// Method that is called by base class when properties change
		/// </summary>
		/// <param name="propertyName">A property name</param>
		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			// With ShowOnlyOnce false, the control neither hides nor remembers anything, so the
			// stored flag keeps its value.
			if (!ShowOnlyOnce)
			{
				return;
			}

			// Hide OnBoarding if it is visible and was shown will be true
			if (propertyName.Equals(IsVisibleProperty.PropertyName) &&
				IsVisible &&
				WasFullyShownToUser)
			{
				// Writing IsVisible calls this method again, but IsVisible is then false, so it
				// stops there.
				SetValue(IsVisibleProperty, false);
			}

			// When the position or the slides change and the last slide is shown,
			// onBoarding is remembered as fully shown
			if (propertyName.Equals(PositionProperty.PropertyName) ||
				propertyName.Equals(ItemsSourceProperty.PropertyName))
			{
				// A null source gives a null count, and comparing null with 0 is false, so nothing
				// is stored. For example, 4 slides at Position 3 mark the onboarding as fully
				// shown.
				var itemsCount = ItemsSource?.GetCount();
				if (itemsCount > 0 &&
					itemsCount - 1 == Position)
				{
					WasFullyShownToUser = true;
				}
			}
		}
	}
}
