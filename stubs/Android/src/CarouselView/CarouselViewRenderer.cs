// Stand-in for CarouselView.FormsPlugin's Android renderer (its Android build).
namespace CarouselView.FormsPlugin.Android
{
    public class CarouselViewRenderer
    {
    }
}
