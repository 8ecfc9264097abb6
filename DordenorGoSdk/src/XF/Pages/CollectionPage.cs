/*
 * Lists the VOD assets of the backend as tiles in the layout its parameter names; loading starts when the page is built.
 * Its screen view goes to analytics under its page type. A tapped tile opens its asset page.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Autofac;
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.XF.Pages;
using Dordenor.Sdk.XF.Tiles;
using Dordenor.Sdk.XF.Services;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using DordenorGo.Sdk.Abstractions.Models;
using Xamarin.Forms;

namespace DordenorGo.Sdk.XF.Pages
{
    public class CollectionPage : BaseContentPage
    {
        private const int PageSize = 50;
        private readonly VodsPageParameters parameters;

        public CollectionPage(VodsPageParameters parameters)
        {
            this.parameters = parameters;
            Title = parameters.PageType;
            AnaliticsPageName = parameters.PageType;
            var list = new ListView
            {
                HasUnevenRows = true,
                ItemsSource = Tiles,
                ItemTemplate = new TileDataTemplateSelector()
            };
            list.ItemTapped += async (sender, e) => await OpenAssetAsync(e.Item as IPlayAssetModel);
            Content = list;
            Loading = LoadTilesAsync();
        }

        public ObservableCollection<IBaseTileModel> Tiles { get; } = new ObservableCollection<IBaseTileModel>();

        public Task Loading { get; }

        // Opens the asset page of a tapped tile with the tile's navigation model; the page plays it.
        private async Task OpenAssetAsync(IPlayAssetModel tile)
        {
            if (tile == null)
            {
                return;
            }

            using (var scope = AppContainer.Container.BeginLifetimeScope())
            {
                var navigationModel = scope.Resolve<IPageParameterFactory>().PrepareNavigationModel(tile);
                await scope.Resolve<INavigationService>().NavigationPages.NavigateToAsync(scope.Resolve<PlayerConfig>().AssetPageKey, navigationModel);
            }
        }

        private async Task LoadTilesAsync()
        {
            using (var scope = AppContainer.Container.BeginLifetimeScope())
            {
                var vods = await scope.Resolve<IVodService>().GetVodsAsync(parameters.LayoutKind, 1, PageSize);
                foreach (var vod in vods)
                {
                    Tiles.Add(vod);
                }
            }
        }
    }
}
