/*
 * Sends player button-press analytics events labelled with the current Title, and picks the
 * category by player state where needed.
 */
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PlayerAnalitics : IPlayerAnalitics
    {
        private IAnaliticsService analiticsService;
        private IPlayerContainer playerContainer;

        public PlayerAnalitics(IAnaliticsService analiticsService, IPlayerContainer playerContainer)
        {
            this.analiticsService = analiticsService;
            this.playerContainer = playerContainer;
        }

        /// <summary>
        /// Sent as the event label as it stands, so it must be set before button presses are
        /// reported.
        /// </summary>
        public string Title { get; set; }

        public void ButtonPress(string eventCategory)
        {
            analiticsService.SendEvent(eventCategory, "button press", Title);
        }

        public void ButtonPressStateSpecific(string windowEventCategory, string fullscreenEventCategory)
        {
            // Only the exact, case-sensitive state "Fullscreen" selects the fullscreen category;
            // any other state uses the window one.
            analiticsService.SendEvent(playerContainer.CurrentPlayerState == "Fullscreen" ? fullscreenEventCategory : windowEventCategory, "button press", Title);
        }
    }
}
