/*
 * A content page base that adds two bindable properties: a view used as the page's search area,
 * and a search animation flag that defaults to false. Both setters return early when the new value
 * equals the current one, so bindings get no change notice for a repeated assignment.
 */
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Pages
{
    public class BaseSearchPage : BaseContentPage
    {
        #region XAML_properties

        public static readonly BindableProperty SearchViewProperty =
            BindableProperty.Create(nameof(SearchView), typeof(View), typeof(BaseSearchPage));

        /// <summary>
        /// Registered under the name SearchAnimationEnabled, so that is the name bindings see,
        /// while the field keeps a different name.
        /// </summary>
        public static readonly BindableProperty SearchDroidAnimationEnabledProperty =
            BindableProperty.Create(nameof(SearchAnimationEnabled), typeof(bool), typeof(BaseSearchPage), defaultValue: false);

        #endregion

        public View SearchView
        {
            get => (View)GetValue(SearchViewProperty);
            set
            {
                // Equals falls back to reference comparison unless the view type overrides it, so
                // assigning the same view instance is a no-op.
                if (Equals(SearchView, value))
                {
                    return;
                }

                SetValue(SearchViewProperty, value);
                OnPropertyChanged(nameof(SearchView));
            }
        }

        public bool SearchAnimationEnabled
        {
            get => (bool)GetValue(SearchDroidAnimationEnabledProperty);
            set
            {
                if (SearchAnimationEnabled == value)
                {
                    return;
                }

                SetValue(SearchDroidAnimationEnabledProperty, value);
                OnPropertyChanged(nameof(SearchAnimationEnabled));
            }
        }
    }
}
