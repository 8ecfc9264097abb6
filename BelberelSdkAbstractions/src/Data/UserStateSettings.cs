/*
 * The user state a cached view was built for: login, parental control state and user; equal states need no reload.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class UserStateSettings
    {
        public UserStateSettings(bool isLoggedIn, ParentalControlState parentalControlState, string userId, string settingsKey)
        {
            IsLoggedIn = isLoggedIn;
            ParentalControlState = parentalControlState;
            UserId = userId;
            SettingsKey = settingsKey;
        }

        public bool IsLoggedIn { get; }

        public ParentalControlState ParentalControlState { get; }

        public string UserId { get; }

        public string SettingsKey { get; }

        public override bool Equals(object obj)
        {
            return obj is UserStateSettings other
                   && IsLoggedIn == other.IsLoggedIn
                   && ParentalControlState == other.ParentalControlState
                   && UserId == other.UserId
                   && SettingsKey == other.SettingsKey;
        }

        public override int GetHashCode()
        {
            return (IsLoggedIn, ParentalControlState, UserId, SettingsKey).GetHashCode();
        }
    }
}
