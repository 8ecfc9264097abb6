using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;

namespace Dordenor.Sdk.Lib.Droid
{
    // Stands in for the class the Android build generates from Resources/ (not in the sources): ids, styles and the
    // TextInputLayout layout (an input layout holding the textInputEdit field).
    public partial class Resource
    {
        public partial class Id
        {
            public static int textInputEdit = 0x7f080101;
        }

        public partial class Layout
        {
            public static int TextInputLayout = 0x7f0b0101;

            static Layout()
            {
                LayoutInflater.AddLayout(TextInputLayout, context =>
                {
                    var layout = new TextInputLayout(context);
                    layout.AddView(new EditText(context) { Id = Id.textInputEdit });
                    return layout;
                });
            }
        }

        public partial class Style
        {
            public static int DordenorAlertDialogLayoutTheme = 0x7f0f0101;

            public static int DordenorAlertDialogTextStyle = 0x7f0f0102;
        }
    }
}
