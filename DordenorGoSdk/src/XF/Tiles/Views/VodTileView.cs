/*
 * Cell of a VOD tile: the poster beside the title, the metadata line and the line under it.
 */
using Xamarin.Forms;

namespace DordenorGo.Sdk.XF.Tiles.Views
{
    public class VodTileView : ViewCell
    {
        public VodTileView()
        {
            var poster = new Image { WidthRequest = 96, HeightRequest = 136, Aspect = Aspect.AspectFill };
            poster.SetBinding(Image.SourceProperty, "PosterImageUrl");

            var title = new Label { FontAttributes = FontAttributes.Bold };
            title.SetBinding(Label.TextProperty, "Title");
            var metadata = new Label();
            metadata.SetBinding(Label.TextProperty, "TitleDescription");
            var subtitle = new Label();
            subtitle.SetBinding(Label.TextProperty, "GenreWithSeasonEpisode");

            var texts = new StackLayout { VerticalOptions = LayoutOptions.Center };
            texts.Children.Add(title);
            texts.Children.Add(metadata);
            texts.Children.Add(subtitle);

            var layout = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = 8 };
            layout.Children.Add(poster);
            layout.Children.Add(texts);
            View = layout;
        }
    }
}
