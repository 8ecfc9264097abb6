/*
 * Adds a bindable integer Lines property to a label; it defaults to -1 and binds one way.
 */
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Controls
{
	public class MultiLineLabel : Label
	{
		private static int defaultLinesNo = -1;

		public static readonly BindableProperty LinesProperty = BindableProperty
			.Create(
				propertyName: nameof(Lines),
				returnType: typeof(int),
				defaultBindingMode: BindingMode.OneWay,
				declaringType: typeof(MultiLineLabel),
				defaultValue: defaultLinesNo);

		public MultiLineLabel()
		{
		}

		public int Lines
		{
			get => (int)GetValue(LinesProperty);
			set
			{
				// An unchanged value returns early, so there is no property write and no change
				// notice.
				if (Lines == value)
				{
					return;
				}

				SetValue(LinesProperty, value);

				OnPropertyChanged(nameof(Lines));
			}
		}
	}
}
