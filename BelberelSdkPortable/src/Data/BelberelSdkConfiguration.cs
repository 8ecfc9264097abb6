/*
 * Features of the Belberel SDK that an app switches on or off.
 */
using Dordenor.Sdk.Portable.Services.Implementations;

namespace Belberel.Sdk.Portable.Data
{
    public class BelberelSdkConfiguration : DordenorSdkConfiguration
    {
        public bool CanGuestPlay { get; set; }

        public bool IsCatchupEnabled { get; set; } = true;

        public bool IsTimeshiftEnabled { get; set; } = true;

        public bool IsNetworkPvrEnabled { get; set; } = true;

        public bool IsLocalPvrEnabled { get; set; }

        public bool IsOneChannelModeEnabled { get; set; }

        public bool IsBannersMarginEnabled { get; set; }

        public bool AddDotAfterMonth { get; set; }

        public bool AndroidBottomNavigationBarEnabled { get; set; }

        public bool IsChromecastEnabled { get; set; }

        public bool IsChromecastEnabledForUrlPlayer { get; set; }

        public bool IsAirPlayEnabled { get; set; }
    }
}
