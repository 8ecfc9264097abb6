using Android.Support.Design.Widget;
using Android.Widget;

namespace Belberel.Sdk.XF.Droid
{
    // Stands in for the class the Android build generates from Resources/ (not in the sources): the floating label
    // input layout with its textInputEdit field, and the button drawables and colours of the button styles.
    public partial class Resource
    {
        public partial class Color
        {
            public static int buttonLabelDark = 0x7f050301;

            public static int light = 0x7f050302;

            public static int tertiary_contrast = 0x7f050303;

            public static int white = 0x7f050304;
        }

        public partial class Drawable
        {
            public static int customButtonDefault = 0x7f070301;

            public static int customButtonLogin = 0x7f070302;

            public static int customButtonPink = 0x7f070303;

            public static int customButtonRaised = 0x7f070304;
        }

        public partial class Id
        {
            public static int textInputEdit = 0x7f080301;
        }

        public partial class Layout
        {
            public static int text_input_layout = 0x7f0b0301;

            static Layout()
            {
                Android.Views.LayoutInflater.AddLayout(text_input_layout, context =>
                {
                    var layout = new TextInputLayout(context);
                    layout.AddView(new EditText(context) { Id = Id.textInputEdit });
                    return layout;
                });
            }
        }
    }
}
