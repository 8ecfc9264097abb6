/*
 * Extends the standard switch with five bindable settings: thumb and track colours for the enabled
 * state, their disabled counterparts, and inner padding. Each setting is a BindableProperty with a
 * default, wrapped by a property whose setter ignores an unchanged value and otherwise stores it
 * and raises a change notification under the property's name. The class only holds these values
 * and draws nothing itself.
 */
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Controls
{
    public class ExtendedSwitch : Switch
    {
        /// <summary>
        /// Blue is the default when nothing is set. Bindings and styles write through this field
        /// with SetValue, so they bypass the setter below and its equality check.
        /// </summary>
        public static BindableProperty ThumbColorProperty = BindableProperty.Create("ThumbColor", typeof(Color), typeof(ExtendedSwitch), Color.Blue);
        public Color ThumbColor
        {
            get
            {
                return (Color)base.GetValue(ThumbColorProperty);
            }
            set
            {
                // Returning early on an equal colour stops an unchanged assignment from raising a
                // notification.
                if (ThumbColor == value)
                {
                    return;
                }

                base.SetValue(ThumbColorProperty, value);
                // This is raised after SetValue so that listeners read the new value. The name
                // must match the string passed to Create.
                OnPropertyChanged("ThumbColor");
            }
        }

        public static BindableProperty TrackColorProperty = BindableProperty.Create("TrackColor", typeof(Color), typeof(ExtendedSwitch), Color.LightBlue);
        public Color TrackColor
        {
            get
            {
                return (Color)base.GetValue(TrackColorProperty);
            }
            set
            {
                if (TrackColor == value)
                {
                    return;
                }

                base.SetValue(TrackColorProperty, value);
                OnPropertyChanged("TrackColor");
            }
        }

        /// <summary>
        /// Gray here and LightGray below are the defaults when no disabled colours are set.
        /// </summary>
        public static BindableProperty DisabledThumbColorProperty = BindableProperty.Create("DisabledThumbColor", typeof(Color), typeof(ExtendedSwitch), Color.Gray);
        public Color DisabledThumbColor
        {
            get
            {
                return (Color)base.GetValue(DisabledThumbColorProperty);
            }
            set
            {
                if (DisabledThumbColor == value)
                {
                    return;
                }

                base.SetValue(DisabledThumbColorProperty, value);
                OnPropertyChanged("DisabledThumbColor");
            }
        }

        public static BindableProperty DisabledTrackColorProperty = BindableProperty.Create("DisabledTrackColor", typeof(Color), typeof(ExtendedSwitch), Color.LightGray);
        public Color DisabledTrackColor
        {
            get
            {
                return (Color)base.GetValue(DisabledTrackColorProperty);
            }
            set
            {
                if (DisabledTrackColor == value)
                {
                    return;
                }

                base.SetValue(DisabledTrackColorProperty, value);
                OnPropertyChanged("DisabledTrackColor");
            }
        }

        /// <summary>
        /// Thickness(0,8) gives 0 left and right and 8 top and bottom.
        /// </summary>
        public static BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(ExtendedSwitch), new Thickness(0,8));
        public Thickness Padding
        {
            get
            {
                return (Thickness)base.GetValue(PaddingProperty);
            }
            set
            {
                // Thickness equality compares all four sides, so a change to any one side gets
                // through.
                if (Padding == value)
                {
                    return;
                }

                base.SetValue(PaddingProperty, value);
                OnPropertyChanged("Padding");
            }
        }
    }
}
