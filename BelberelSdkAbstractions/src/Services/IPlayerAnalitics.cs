/*
 * Declares analytics hooks for player button presses, alongside a settable Title.
 */
namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerAnalitics
    {
        string Title { get; set; }
        void ButtonPress(string eventCategory);
        /// <summary>
        /// Takes two event categories, one for the windowed state and one for the fullscreen state.
        /// </summary>
        void ButtonPressStateSpecific(string windowEventCategory, string fullscreenEventCategory);
    }
}
