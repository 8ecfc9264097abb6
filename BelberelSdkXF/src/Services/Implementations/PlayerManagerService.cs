/*
 * Manages one playback session at a time as an Autofac child lifetime scope. BeginPlayerScopeAsync
 * destroys any live scope, opens a new one and resolves the player services from it. It then
 * registers two named actions: DestroyPlayerScope, which tears the session down, and ClosePlayer,
 * which destroys the player. While a scope is live and no cast device is connected, orientation
 * changes, app pause and resume, and page appear and disappear calls become named player events
 * sent through the event factory. The scope field doubles as the liveness flag: PlayerScopeIsLife
 * is true exactly while it is non-null.
 */
using Autofac;
using Dordenor.Sdk.Abstractions.Helpers;
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.Portable.Logging;
using Dordenor.Sdk.XF.Services;
using Belberel.Sdk.Abstractions.Controllers;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using System;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Belberel.Sdk.XF.Services.Implementations
{
    /// <summary>
    /// Service that handles player life cycle events
    /// </summary>
    public partial class PlayerManagerService : IPlayerManagerServiceXf, IPlayerManagerService
    {
        /// <summary>
        /// Static, so at most one BeginPlayerScopeAsync body runs at a time across every instance;
        /// a second call waits until the first releases the semaphore in its finally block.
        /// </summary>
        private static readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);
        private readonly INavigationService navigationService;
        private readonly IPageCacheProvider pageCacheProvider;
        private readonly IPlayerEventFactory playerEventFactory;
        private readonly IPageParameterFactory pageParameterFactory;
        private readonly PlayerConfig playerConfig;

        /// <summary>
        /// These fields are resolved from the current player scope and replaced on each
        /// BeginPlayerScopeAsync. They are not cleared when the scope is destroyed, so they keep
        /// pointing at the last session's instances.
        /// </summary>
        private IScreenService screenService;
        private IActionProvider actionProvider;
        private ILifetimeScope scope;
        private IPlayerContainer playerContainer;
        private IPlayerController playerController;
        private IPlayerModelUpdater playerModelUpdater;
        private ITrackersManager trackersManager;
        private IChromecastService chromecastService;
        /// <summary>
        /// Last page reported by OnPageAppearing or by UpdateCurrentPlayingModel.
        /// </summary>
        private PageModel pageModel;
        /// <summary>
        /// Page hosting the playing asset. Appear and disappear events fire only when it equals
        /// pageModel, and setting it to null stops them.
        /// </summary>
        private PageModel currentPlayingPageModel;
        /// <summary>
        /// Receives a null value when the scope is destroyed, so subscribers can clear their
        /// current asset.
        /// </summary>
        private readonly Subject<IPlayAssetModel> playerAssetUpdated = new Subject<IPlayAssetModel>();
        private IDisposable playerAssetSubscription;
        private IDisposable playerAssetSubscriptionLocal;
        /// <summary>
        /// Lets AttachEvents and DetachEvents add the handlers once and remove them once. Without
        /// it, C# events would accept the same handler twice.
        /// </summary>
        private bool eventsAreAttached;
        /// <summary>
        /// True only when a scope is live and its player container exists and reports itself
        /// active.
        /// </summary>
        private bool activePlayer => PlayerScopeIsLife && playerContainer != null && playerContainer.IsActive;

        public PlayerManagerService(INavigationService navigationService,
            IPlayerEventFactory playerEventFactory,
            IPageCacheProvider pageCacheProvider,
            IPageParameterFactory pageParameterFactory,
            PlayerConfig playerConfig)
        {
            this.navigationService = navigationService;
            this.pageCacheProvider = pageCacheProvider;
            this.playerEventFactory = playerEventFactory;
            this.pageParameterFactory = pageParameterFactory;
            this.playerConfig = playerConfig;
        }

        /// <summary>
        /// Observable to notify when a new player asset was reloaded 
        /// </summary>
        public IObservable<IPlayAssetModel> PlayerAssetUpdated => playerAssetUpdated;

        /// <summary>
        /// Page model of currently playing asset
        /// </summary>
        public PageModel CurrentPageModel => currentPlayingPageModel;
        
        /// <summary>
        /// Page model of the last appeared page.
        /// </summary>
        public PageModel LastPageModel => pageModel;

        public bool PlayerScopeIsLife => scope != null;

        public event Action OnPlayerScopeDestroy;

        /// <summary>
        /// Called when player is initializing
        /// </summary>
        /// <param name="cacheAssetActionAsync">Action that caches asset (if passed)</param>
        /// <param name="deleteCacheAssetActionAsync">Action that deletes asset from cache (if passed)</param>
        public async Task BeginPlayerScopeAsync(Func<Task> cacheAssetActionAsync = null, Func<Task> deleteCacheAssetActionAsync = null)
        {
            // Awaited before the try block, so the Release in finally runs only after the wait has
            // succeeded.
            await semaphoreSlim.WaitAsync();
            try
            {
                // Only one player session may exist, so the old one is torn down before the fields
                // below are overwritten. This order matters because DetachEvents unsubscribes
                // through the screenService field, which must still hold the old instance.
                if (PlayerScopeIsLife)
                {
                    //There is already one active player. Destroy it first,
                    // to have only one active asset in the user session. 
                    await playerEventFactory.ExecuteAsync("DestroyPlayerScope");
                }

                // A child of the app container, so disposing it later also disposes the components
                // resolved from it.
                scope = AppContainer.Container.BeginLifetimeScope();
                playerContainer = scope.Resolve<IPlayerContainer>();
                screenService = scope.Resolve<IScreenService>();
                playerController = scope.Resolve<IPlayerController>();
                actionProvider = scope.Resolve<IActionProvider>();
                playerModelUpdater = scope.Resolve<IPlayerModelUpdater>();
                trackersManager = scope.Resolve<ITrackersManager>();
                chromecastService = scope.Resolve<IChromecastService>();

                // Register method to close current player
                actionProvider.Register(async () =>
                {
                    // Teardown runs in this order: notify listeners, publish a null asset, drop
                    // the subscriptions and handlers, then clear scope before disposing it so
                    // PlayerScopeIsLife already reads false during disposal.
                    try
                    {
                        OnPlayerScopeDestroy?.Invoke();
                        playerAssetUpdated?.OnNext(null);
                        DisposePlayerAssetUpdatedEvent();
                        DetachEvents();
                        var disposable = scope;
                        scope = null;
                        disposable?.Dispose();
                        currentPlayingPageModel = null;
                        // The cached asset is removed only after the scope is gone. Any exception
                        // in this block is reported and swallowed, so the teardown action does not
                        // throw.
                        if (!(deleteCacheAssetActionAsync is null))
                        {
                            await deleteCacheAssetActionAsync();
                        }
                    }
                    catch (Exception exception)
                    {
                        exception.SendToSentry();
                    }
                }, "DestroyPlayerScope");

                actionProvider.Register(() =>
                {
                    try
                    {
                        // Reads the scope field when the action runs, not when it was registered,
                        // so it targets whichever scope is current at that moment; failures are
                        // reported and swallowed.
                        var player = scope.Resolve<IPlayerContainer>();
                        player.DestroyPlayer();
                    }
                    catch (Exception exception)
                    {
                        exception.SendToSentry();
                    }
                }, "ClosePlayer");

                // The subscriptions created here are disposed by DisposePlayerAssetUpdatedEvent
                // inside the destroy action.
                SubscribePlayerAssetUpdatedEvent();   

                // While casting, local screen and lifecycle handling is skipped: no event handlers
                // are attached, the screen is not kept on, and currentPlayingPageModel is left
                // unchanged.
                if (!chromecastService.IsConnected)
                {
                    AttachEvents();
                    screenService.KeepScreenOn(true);
                    // The page that appeared last becomes the player page, which turns on its
                    // appear and disappear events.
                    currentPlayingPageModel = pageModel;
                }

                //Force delete old assets from cache db
                if (!(deleteCacheAssetActionAsync is null))
                {
                    // Old cache entries are deleted before the new asset is cached, so this call
                    // never removes the fresh entry.
                    await deleteCacheAssetActionAsync();
                }

                if (!(cacheAssetActionAsync is null))
                {
                    await cacheAssetActionAsync();
                }
            }
            finally
            {
                // Released even when a callback throws, so later calls are not left waiting.
                semaphoreSlim.Release();
            }
        }

        /// <summary> 
        /// Called to resolve IoC dependencies in player scope
        /// </summary>
        public T Resolve<T>()
        {
            // Guards against use before BeginPlayerScopeAsync has run or after the scope has been
            // torn down.
            Contract.Requires<ArgumentNullException>(scope != null, "PlayerManagerService: Call BeginPlayerScopeAsync method first.");

            if (!PlayerScopeIsLife)
            {
                // With no live scope, the caller gets default(T), which is null for reference
                // types.
                return default(T);
            }

            return scope.Resolve<T>();
        }

        /// <summary>
        /// Called when user returns to player page from another app/page
        /// </summary>
        /// <param name="newPageModel">Page model received as argument</param>
        public void OnPageAppearing(PageModel newPageModel)
        {
            // Stored on every call, even for pages that are not the player page, so later
            // comparisons use the latest page.
            pageModel = newPageModel;

            // PageModel.Equals decides whether this is the player page. The event call is not
            // awaited, so this method returns before the event finishes.
            if (currentPlayingPageModel != null && currentPlayingPageModel.Equals(pageModel))
            {
                playerEventFactory.ExecuteAsync("AppearingAssetPage");
            }
        }

        /// <summary>
        /// Called when user moves outside of player page to another app/page
        /// </summary>
        public void OnPageDisappearing()
        {
            // Compares against the last appeared page, so the disappearing event fires only if the
            // player page is the one leaving.
            if (currentPlayingPageModel != null && currentPlayingPageModel.Equals(pageModel))
            {
                playerEventFactory.ExecuteAsync("DisappearingAssetPage");
            }
        }

        /// <summary>
        /// Called when connecting to chromecast
        /// </summary>
        public void OnCastConnected()
        {
            // Playback moves to the cast device: the handlers are removed and
            // currentPlayingPageModel is cleared so page events stop.
            DetachEvents();
            currentPlayingPageModel = null;
            // Portrait is forced only on phones; other idioms keep their current orientation.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                screenService.SetOrientationPortrait();
            }

            // Lets the screen sleep again, undoing the KeepScreenOn(true) call made in
            // BeginPlayerScopeAsync.
            screenService.KeepScreenOn(false);

            // Reset ui visibility & orientation
            screenService.RevertDefaultUiVisibility();
        }

        /// <summary>
        /// Called when player orientation changes.
        /// </summary>
        /// <param name="sender">Orientation change event sender </param>
        /// <param name="pageOrientationEventArgs">Page orientation event arguments</param>
        private void OnPlayerOrientationChange(object sender, PageOrientationEventArgs pageOrientationEventArgs)
        {
            // The general orientation event runs first, then exactly one of the landscape or
            // portrait events. Any value other than Landscape is treated as portrait, and none of
            // these calls is awaited.
            playerEventFactory.ExecuteAsync("OnOrientationChange");
            trackersManager?.OnOrientationChange(pageOrientationEventArgs.Orientation);

            if (pageOrientationEventArgs.Orientation == PageOrientation.Landscape)
            {
                playerEventFactory.ExecuteAsync("OnLandscapeOrientation");
                return;
            }

            playerEventFactory.ExecuteAsync("OnPortraitOrientation");
        }

        /// <summary>
        /// Called when player is resumed.
        /// </summary>
        private async void OnAppResumed()
        {
            // Handler for StateManager.AppResumed. Unlike OnAppPaused, it awaits the event it
            // triggers.
            await playerEventFactory.ExecuteAsync("OnAppResumed");
        }

        /// <summary>
        /// Called when player is paused.
        /// </summary>
        private void OnAppPaused()
        {
            playerEventFactory.ExecuteAsync("OnAppPaused");
        }

        /// <summary>
        /// Removes subscribed events.
        /// </summary>
        private void DetachEvents()
        {
            // Does nothing when no handlers are attached, so both teardown and OnCastConnected can
            // call it safely in either order.
            if (!eventsAreAttached)
            {
                return;
            }

            screenService.OnOrientationChanged -= OnPlayerOrientationChange;
            StateManager.AppPaused -= OnAppPaused;
            StateManager.AppResumed -= OnAppResumed;
            eventsAreAttached = false;
        }

        /// <summary>
        /// Attaches events.
        /// </summary>
        private void AttachEvents()
        {
            if (eventsAreAttached)
            {
                return;
            }

            screenService.OnOrientationChanged += OnPlayerOrientationChange;
            StateManager.AppPaused += OnAppPaused;
            StateManager.AppResumed += OnAppResumed;
            eventsAreAttached = true;
        }

        /// <summary>
        /// Unsubscribes asset removed model event.
        /// </summary>
        private void DisposePlayerAssetUpdatedEvent()
        {
            // Each subscription is disposed and then set to null, so repeated calls do nothing.
            playerAssetSubscription?.Dispose();
            playerAssetSubscription = null;
            playerAssetSubscriptionLocal?.Dispose();
            playerAssetSubscriptionLocal = null;
        }

        /// <summary>
        /// Updates current playing model.
        /// </summary>
        private void UpdateCurrentPlayingModel(IPlayAssetModel playAssetModel)
        {
            // Builds the page model from the configured asset page key and the asset's navigation
            // model. It is then stored as both the last page and the playing page, so the next
            // appear or disappear check matches it.
            var pageModel = new PageModel(playerConfig.AssetPageKey, pageParameterFactory.PrepareNavigationModel(playAssetModel));
            // The local variable shadows the field, hence the explicit this.
            this.pageModel = pageModel;
            currentPlayingPageModel = pageModel;
        }
    }
}
