/*
 * Holds the live-search settings with defaults of enabled, 3 characters and 200 ms, and overwrites
 * each default with its value from ISettingsManager when that value's string form parses.
 * Initilize runs from the constructor, so overrides in a subclass run before the subclass
 * constructor body.
 */
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Portable.Services
{
    public class LiveSearchConfiguration : ILiveSearchConfiguration
    {
        protected readonly ISettingsManager settingsManager;

        public bool IsLiveSearchEnabled { get; protected set; } = true;
        public int LiveSearchAfterCharactersCount { get; protected set; } = 3;
        public int LiveSearchWaitMilliseconds { get; protected set; } = 200;

        public LiveSearchConfiguration(ISettingsManager settingsManager)
        {
            this.settingsManager = settingsManager;
            Initilize();
        }

        protected virtual void Initilize()
        {
            // A missing setting (null) or text that won't parse leaves the default in place. For
            // example, "abc" for the character count keeps 3.
            if (bool.TryParse(settingsManager.GetSetting(LiveSearchEnabledSetting)?.ToString(), out var liveSearchEnable))
            {
                IsLiveSearchEnabled = liveSearchEnable;
            }

            if (int.TryParse(settingsManager.GetSetting(LiveSearchAfterCharactersCountSetting)?.ToString(), out var charactersCount))
            {
                LiveSearchAfterCharactersCount = charactersCount;
            }

            if (int.TryParse(settingsManager.GetSetting(LiveSearchWaitMillisecondsSetting)?.ToString(), out var waitMilliseconds))
            {
                LiveSearchWaitMilliseconds = waitMilliseconds;
            }
        }

        /// <summary>
        /// These setting names are virtual, so a subclass can read the same values from other keys.
        /// </summary>
        protected virtual string LiveSearchEnabledSetting => $"Belberel.Tiles.Livesearch.LiveSearchEnabled";
        protected virtual string LiveSearchAfterCharactersCountSetting => $"Belberel.Tiles.Livesearch.LiveSearchAfterCharactersCount";
        protected virtual string LiveSearchWaitMillisecondsSetting => $"Belberel.Tiles.Livesearch.LiveSearchWaitMilliseconds";
    }
}
