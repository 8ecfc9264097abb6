/*
 * Drives the player container between configured states, either on request or by following a drag
 * gesture, and moves its relayout layers along with it. A drag locks onto the line of its first
 * move, picks a target from the current state's next-state table and applies a partial transform
 * on each move. When touches end, a step under 0.5 animates back and anything else commits through
 * SetTransformAsync. isTransforming is raised while a transition runs, so touch handlers cancel or
 * ignore gestures in the meantime. Drag progress lives in four fields that ResetTransformState
 * clears.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Sdk.Portable.Sentry.Data;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PlayerTransformer : Belberel.Sdk.Abstractions.Services.IPlayerTransformer, IDisposable
    {
        /// <summary>
        /// Duration passed to every container and layer animation in this class, measured in
        /// whatever unit the animate methods expect.
        /// </summary>
        private const double AnimationDuration = 0.2;
        private readonly IPlayerContainer playerContainer;
        private readonly IPlayerTransformCalculator playerTransformCalculator;
        private readonly ITouchManager touchManager;
        private readonly IPlayerLayerConfigurationFactory playerLayerConfigurationService;
        private readonly ISentryClient sentryClient;
        private readonly IPlayerEventFactory eventFactory;
        private readonly IPlayerLogic playerLogic;
        /// <summary>
        /// The gesture's line, fixed by the first move of a touch; later moves only retarget when
        /// their direction lies on this line.
        /// </summary>
        private PlayerTouchType currentLine = PlayerTouchType.None;
        private PlayerTouchType currentDirection = PlayerTouchType.None;
        /// <summary>
        /// Progress of the drag toward nextState as returned by the calculator; EndTransformAsync
        /// compares it with 0.5.
        /// </summary>
        private double transformStep;
        /// <summary>
        /// Target state name for the current drag, or null until a direction matches an entry in
        /// the current state's next-state table.
        /// </summary>
        private string nextState;
        /// <summary>
        /// Raised while a requested, committed or cancelled transition runs, so the touch handlers
        /// reject new gestures.
        /// </summary>
        private bool isTransforming;

        public PlayerTransformer(
            IPlayerContainer playerContainer,
            ITouchManager touchManager,
            IPlayerTransformCalculator playerTransformCalculator,
            IPlayerLayerConfigurationFactory playerLayerConfigurationService,
            ISentryClient sentryClient,
            IPlayerEventFactory eventFactory, 
            IPlayerLogic playerLogic)
        {
            this.playerContainer = playerContainer;
            this.playerTransformCalculator = playerTransformCalculator;
            this.touchManager = touchManager;
            this.playerLayerConfigurationService = playerLayerConfigurationService;
            this.sentryClient = sentryClient;
            this.eventFactory = eventFactory;
            this.playerLogic = playerLogic;
            this.touchManager.OnTochesBegan += OnTouchesBegan;
            this.touchManager.OnTochesMoved += OnTouchesMoved;
            this.touchManager.OnTochesEnded += OnTouchesEndedAsync;
            // The initial state's native measurements become the calculator's reference layout for
            // all later transforms, and the configuration must hold the initial state name or the
            // dictionary lookup throws.
            this.playerTransformCalculator.SetReferenceStateMeasurements(this.playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[this.playerContainer.PlayerConfiguration.InitialPlayerStateName].NativeMeasurements);
        }

	public async Task SetTransformAsync(string expectedPlayerState)
        {
            // Asking for the current state does nothing: there is no breadcrumb, no event and no
            // size notification.
            if (playerContainer.CurrentPlayerState == expectedPlayerState)
                return;
            isTransforming = true;

            LogBreadcrumb(expectedPlayerState);
            // Layers flagged HideOnTransform in the state being left are disabled before the move
            // starts.
            DisableHiddenOnTransformLayers();
            playerTransformCalculator.SetPlayerStatesToTransform(
                playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[playerContainer.CurrentPlayerState].NativeMeasurements,
                playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[expectedPlayerState].NativeMeasurements);

            // Step 1 asks for the full transform to the target, while CancelCurrentTransformAsync
            // uses step 0 for the starting layout.
            var transform = playerTransformCalculator.GetPlayerTransform(1);
            
            if (playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[expectedPlayerState].Hidden)
            {
                // When the target state is hidden, the player ends the move fully transparent.
                transform.Alpha = 0;
            }
            
            // Animation runs only if both the state being left and the target allow it; otherwise
            // the transform and layer layouts jump at once.
            if (playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[playerContainer.CurrentPlayerState].Animate
            && playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[expectedPlayerState].Animate)
            {
                var containerAnimationTask = playerContainer.AnimateTransformAsync(transform, AnimationDuration);
                var containerLayersAnimationTask = AnimateLayersAsync(transform);
                
                await Task.WhenAll(containerAnimationTask, containerLayersAnimationTask);
            }
            else
            {
                playerContainer.SetTransform(transform);

                RelayoutLayers(transform);
            }
            
            // CurrentPlayerState still names the old state up to this point, so the layer layouts
            // above were computed from its measurements and the previous name is kept for the
            // event lookup below.
            var previousPlayerState = playerContainer.CurrentPlayerState;

            playerContainer.CurrentPlayerState = expectedPlayerState;
            playerLayerConfigurationService.SetLayerVisibility(playerContainer.CurrentPlayerState);
            

            if (expectedPlayerState == "Fullscreen" &&
                playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[expectedPlayerState].DeviceIndependentMeasurements.DeviceHasNotch)
            {
                // Workaround
                await Task.Delay(60);
            }

            playerLayerConfigurationService.MeasurePlayerLayers(playerContainer.CurrentPlayerState);

            // Events are configured per source state and keyed by target state name, so a
            // transition with no entry runs none.
            if (playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[previousPlayerState].EventsDictionary.ContainsKey(expectedPlayerState))
            {
                await eventFactory.ExecuteAsync(playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[previousPlayerState].EventsDictionary[expectedPlayerState]);
            }

            // Drag fields are cleared and isTransforming is lowered before OnSizeChanged, so the
            // size notification sees an idle transformer.
            ResetTransformState();
            isTransforming = false;
			playerLogic.OnSizeChanged(playerContainer.CurrentPlayerState);
        }

        /// <summary>
        /// Animates back to step 0 of the state pair last given to the calculator and leaves
        /// CurrentPlayerState unchanged. It then reapplies that state's layer visibility and
        /// measurements, which the drag had disabled or moved.
        /// </summary>
        public async Task CancelCurrentTransformAsync()
        {
            isTransforming = true;

            var transform = playerTransformCalculator.GetPlayerTransform(0);
            var containerAnimationTask = playerContainer.AnimateTransformAsync(transform, AnimationDuration);
            var containerLayersAnimationTask = AnimateLayersAsync(transform);

            await Task.WhenAll(containerAnimationTask, containerLayersAnimationTask);
            playerLayerConfigurationService.SetLayerVisibility(playerContainer.CurrentPlayerState);
            playerLayerConfigurationService.MeasurePlayerLayers(playerContainer.CurrentPlayerState);
            isTransforming = false;
        }
        private void LogBreadcrumb(string expectedPlayerState)
        {
            // Breadcrumb failures are swallowed so that logging cannot stop a transition.
            try
            {
                sentryClient.AddTrail(new Breadcrumb("player.transform")
                {
                    Level = BreadcrumbLevel.Info,
                    Data = new Dictionary<string, string> { ["new_state"] = expectedPlayerState }
                });
            }
            catch (Exception)
            {
            }
        }        

        /// <summary>
        /// Starts one measurement animation per relayout layer and completes when all have
        /// finished. With no such layers, WhenAll of the empty list completes at once.
        /// </summary>
        private async Task AnimateLayersAsync(PlayerTransform containerTransform)
        {
            var layersAnimationTask = new List<Task>();
            foreach (var layer in playerContainer.PlayerLayersDictionary)
            {
                if (layer.Value.Relayout)
                {
                    layersAnimationTask.Add(layer.Value.AnimateSetMeasurementsAsync(playerTransformCalculator.GetContainerLayout(playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[playerContainer.CurrentPlayerState].NativeMeasurements, containerTransform), AnimationDuration));
                }
            }
            await Task.WhenAll(layersAnimationTask);
        }

        private void OnTouchesBegan(object sender, TouchEventArgs e)
        {
            // A touch that starts during a transition is cancelled through the touch manager.
            if (isTransforming)
            {
                touchManager.CancelTouch();
            }
        }
        
        
        /// <summary>
        /// Ignored while transforming. Otherwise a drag that has a target is finished first
        /// (committed or cancelled), then a click is handled, and the drag fields are reset at the
        /// end.
        /// </summary>
        private async void OnTouchesEndedAsync(object sender, TouchEventArgs e)
        {
            if (isTransforming)
            {
                return;
            }
        
            if (nextState != null)
            {
                await EndTransformAsync();
            }

            if (e.Direction == PlayerTouchType.Click)
            {
                await ClickAsync();
            }

            ResetTransformState();
        }
        
        private void ResetTransformState()
        {
            currentDirection = PlayerTouchType.None;
            currentLine = PlayerTouchType.None;
            nextState = null;
            transformStep = 0;
        }

        private void OnTouchesMoved(object sender, TouchEventArgs e)
        {
            if (isTransforming)
            {
                touchManager.CancelTouch();
                return;
            }

            // The first move of a gesture fixes its line, which only ResetTransformState clears
            // again.
            if (currentLine == PlayerTouchType.None)
            {
                currentLine = e.Line;
            }

            // Retargeting happens when the move's direction lies on the locked line and differs
            // from the last direction seen, so a drag that reverses along the same line looks up a
            // new target. An entry keyed by direction wins over one keyed by the whole line.
            if (touchManager.GetTouchLine(e.Direction) == currentLine  && currentDirection != e.Direction)
            {
                string newNextState = null;
                currentDirection = e.Direction;

                if (playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[playerContainer.CurrentPlayerState].NextStatesDictionary.ContainsKey(e.Direction))
                {
                    newNextState = playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[playerContainer.CurrentPlayerState].NextStatesDictionary[e.Direction];
                }
                else if (playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[playerContainer.CurrentPlayerState].NextStatesDictionary.ContainsKey(e.Line))
                {
                    newNextState = playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[playerContainer.CurrentPlayerState].NextStatesDictionary[e.Line];
                }

                // When neither key matches, any target chosen earlier in this gesture is kept.
                if (newNextState != null)
                {
                    nextState = newNextState;
                    playerTransformCalculator.SetPlayerStatesToTransform(playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[playerContainer.CurrentPlayerState].NativeMeasurements, playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[nextState].NativeMeasurements);
                    DisableHiddenOnTransformLayers();
                }
            }

            if (nextState != null)
            {
                // Each move recomputes the step from the gesture's deviations along the locked
                // line and applies the matching partial transform directly, without animation.
                transformStep = playerTransformCalculator.GetPlayerTransformStep(e.HorizontalDeviation, e.VerticalDeviation, currentLine);
                var transform = playerTransformCalculator.GetPlayerTransform(transformStep);
                
                if (playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[nextState].Hidden)
                {
                    // Toward a hidden state the player fades as the drag progresses: a step of 0.3
                    // gives alpha 0.7.
                    transform.Alpha = 1 - transformStep;
                }

                playerContainer.SetTransform(transform);
                RelayoutLayers(transform);
            }
        }
        
        /// <summary>
        /// Only layers that exist in the container and are flagged HideOnTransform for the current
        /// state are disabled. The SetLayerVisibility calls after a commit or a cancel then apply
        /// the visibility of the resulting state.
        /// </summary>
        private void DisableHiddenOnTransformLayers()
        {
            foreach (var hiddenLayer in playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[playerContainer.CurrentPlayerState].PlayerLayersConfigurationsDictionary)
            {
                if (hiddenLayer.Value.HideOnTransform && playerContainer.PlayerLayersDictionary.ContainsKey(hiddenLayer.Key))
                {
                    playerContainer.PlayerLayersDictionary[hiddenLayer.Key].Disable();
                }
            }
        }
        
        /// <summary>
        /// Each relayout layer gets two layouts from the same transform, one built from the current
        /// state's device-independent measurements and one from its native measurements.
        /// </summary>
        private void RelayoutLayers(PlayerTransform containerTransform)
        {
            var currentPlayerState = playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[playerContainer.CurrentPlayerState];
            foreach (var layer in playerContainer.PlayerLayersDictionary)
            {
                if (layer.Value.Relayout)
                {
                    layer.Value.SetMeasurements(playerTransformCalculator.GetContainerLayout(currentPlayerState.DeviceIndependentMeasurements, containerTransform), playerTransformCalculator.GetContainerLayout(currentPlayerState.NativeMeasurements, containerTransform));
                }
            }
        }

        /// <summary>
        /// A Click entry in the current state's next-state table is passed to the event factory
        /// instead of changing state; without one, every enabled layer's OnClick handler runs.
        /// </summary>
        private async Task ClickAsync()
        {
            if (playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[playerContainer.CurrentPlayerState].NextStatesDictionary.ContainsKey(PlayerTouchType.Click))
            {
                await eventFactory.ExecuteAsync(playerContainer.PlayerConfiguration.PlayerStatesConfigurationDictionary[playerContainer.CurrentPlayerState].NextStatesDictionary[PlayerTouchType.Click]);
            }
            else
            {
                InvokeEnabledLayersOnClickEvents();
            }
        }

        private void InvokeEnabledLayersOnClickEvents()
        {
            foreach (var layer in playerContainer.PlayerLayersDictionary)
            {
                if (layer.Value.IsEnabled)
                {
                    layer.Value.OnClick?.Invoke();
                }
            }
        }

        private async Task EndTransformAsync()
        {
            // The halfway mark decides the outcome: a step of 0.49 snaps back to the current
            // state, while 0.5 or more commits to nextState.
            if (transformStep < 0.5)
            {
                await CancelCurrentTransformAsync();
            }
            else
            {
                await SetTransformAsync(nextState);
            }
        }
	
	 protected bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Calls after the first do nothing, and only a call with disposing true unhooks the touch
        /// handlers.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (! disposed)
            {
                if (disposing)
                {
                    touchManager.OnTochesBegan -= OnTouchesBegan;
                    touchManager.OnTochesMoved -= OnTouchesMoved;
                    touchManager.OnTochesEnded -= OnTouchesEndedAsync;
                }
                disposed = true;
            }
        }
    }
}
