namespace Jaldavel.Mobile.Droid
{
    // Stands in for the class the Android build generates from Resources/ (not in the sources): the layout ids of the
    // toolbar and the tab bars that MainActivity hands to Xamarin.Forms.
    public partial class Resource
    {
        public partial class Layout
        {
            public static int Toolbar = 0x7f0b0a01;

            public static int Tabbar = 0x7f0b0a02;

            public static int TabbarNew = 0x7f0b0a03;
        }
    }
}
