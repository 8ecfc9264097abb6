/*
 * The page of one asset, registered by name under PlayerConfig.AssetPageKey ("Asset") and opened with the navigation
 * model of its tile (IPageParameterFactory), as the player's page model reopens it, or with a tile in hand. Its
 * "Container" view is where the player is measured; on appearing it tells the player manager and takes the playing
 * asset's title if its asset is the one playing, else begins the player scope and plays the tile (a VOD tile is looked
 * up by its id); the back button goes to the player first while it is full screen.
 */
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.XF.Services;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.XF.Pages;
using DordenorGo.Sdk.Portable.Utils;
using Xamarin.Forms;

namespace DordenorGo.Sdk.XF.Pages
{
    public class AssetPage : BaseContentPage
    {
        private readonly PageModel pageModel;
        private readonly IPlayerManagerServiceXf playerManagerService;
        private IPlayAssetModel tile;

        public AssetPage(NavigationModel navigationModel)
        {
            this.playerManagerService = GetDependency<IPlayerManagerServiceXf>();
            this.pageModel = new PageModel(GetDependency<PlayerConfig>().AssetPageKey, navigationModel);
            AnaliticsPageName = "Asset";

            var container = new ContentView();
            Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("Container", container);
            var title = new Label();
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            Content = new StackLayout { Children = { container, title } };
        }

        public AssetPage(IPlayAssetModel tile)
            : this(AppContainer.Container.Resolve<IPageParameterFactory>().PrepareNavigationModel(tile))
        {
            this.tile = tile;
            Title = tile.Title;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            playerManagerService.OnPageAppearing(pageModel);
            if (pageModel.Equals(playerManagerService.CurrentPageModel))
            {
                Title = playerManagerService.Resolve<IPlayerModelUpdater>().Model.AssetDetails?.Title;
                return;
            }

            tile = tile ?? (await GetDependency<ITileModelFactory>().CreateTileModelsAsync(new[] { new TileIdTypePair(pageModel.NavigationModel.Id, "vod", AssetLayoutUtil.VodAsset) })).FirstOrDefault() as IPlayAssetModel;
            if (tile != null)
            {
                Title = tile.Title;
                await playerManagerService.BeginPlayerScopeAsync();
                await playerManagerService.Resolve<IPlayAssetService>().PlayAssetAsync(tile);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            playerManagerService.OnPageDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            var fullscreen = playerManagerService.PlayerScopeIsLife && playerManagerService.Resolve<IPlayerContainer>().CurrentPlayerState == "Fullscreen";
            if (playerManagerService.PlayerScopeIsLife)
            {
                playerManagerService.Resolve<IPlayerEventFactory>().ExecuteAsync("OnBackButtonPressed", AnaliticsPageName);
            }

            return fullscreen || base.OnBackButtonPressed();
        }
    }
}
