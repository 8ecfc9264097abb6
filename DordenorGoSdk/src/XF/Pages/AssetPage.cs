/*
 * The page of one asset, registered by name under PlayerConfig.AssetPageKey ("Asset"): its "Container" view is where
 * the player is measured; on appearing it tells the player manager, begins the player scope and plays its tile unless
 * that tile is already playing; the back button goes to the player first while it is full screen.
 */
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.XF.Services;
using Dordenor.Sdk.XF.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DordenorGo.Sdk.XF.Pages
{
    public class AssetPage : BaseContentPage
    {
        private readonly IPlayAssetModel tile;
        private readonly PageModel pageModel;
        private readonly IPlayerManagerServiceXf playerManagerService;

        public AssetPage(IPlayAssetModel tile)
        {
            this.tile = tile;
            this.playerManagerService = GetDependency<IPlayerManagerServiceXf>();
            this.pageModel = new PageModel(GetDependency<PlayerConfig>().AssetPageKey, GetDependency<IPageParameterFactory>().PrepareNavigationModel(tile));
            Title = tile.Title;
            AnaliticsPageName = "Asset";

            var container = new ContentView();
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("Container", container);
            Content = new StackLayout { Children = { container, new Label { Text = tile.Title } } };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            playerManagerService.OnPageAppearing(pageModel);
            if (!pageModel.Equals(playerManagerService.CurrentPageModel))
            {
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
