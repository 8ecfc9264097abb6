/*
 * Builds the EPG prime-time list from the "Video.Epg.General.PrimeTimes" setting.
 * GetPrimeTimesList deserializes that setting into EpgPrimeTime values and maps each one to a
 * PrimeTimeModel named by its time. It can also put a localized "now" entry first.
 */
using System.Collections.Generic;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Models;
using Newtonsoft.Json.Linq;
using Dordenor.Video.Epg.Messages;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PrimeTimeService : IPrimeTimeService
    {
        private readonly ISettingsManager settingsManager;
        private readonly IStringsService stringsService;

        public PrimeTimeService(ISettingsManager settingsManager, IStringsService stringsService)
        {
            this.settingsManager = settingsManager;
            this.stringsService = stringsService;
        }
        
        public IList<PrimeTimeModel> GetPrimeTimesList(bool shouldIncludeNow = false)
        {
            var result = new List<PrimeTimeModel>();
            
            // The cast yields null when the setting is absent or is not a JSON container, and the
            // method then returns an empty list.
            var primeTimesContainer = settingsManager.GetSetting("Video.Epg.General.PrimeTimes") as JContainer;

            var primeTimes = primeTimesContainer?.ToObject<EpgPrimeTime[]>();
            
            if (primeTimes != null)
            {
                // The now entry is added only when the setting was read, so a missing setting
                // gives no entries, while an empty array gives just this one.
                if (shouldIncludeNow)
                {
                    result.Add(new PrimeTimeModel { Hour = null, Name = stringsService.Format("sdk.now"), Type = PrimeTimeType.Now});
                }
                
                foreach (var primeTimeModel in primeTimes)
                {
                    var primeTime = new PrimeTimeModel
                        {
                            Hour = HourMinuteModel.FromTimeSpan(primeTimeModel.Time, true),
                            Name = primeTimeModel.Time.ToString(@"hh\:mm")
                        };

                    result.Add(primeTime);
                }
            }

            return result;
        }
    }
}
