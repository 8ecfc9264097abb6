/*
 * Declares per-key user state: reading its settings, checking whether it changed and recording an
 * update.
 */
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IUserStateManager
    {
        UserStateSettings GetUserStateSettings(string settingsKey);
        bool HasUserStateChanged(string settingsKey);
        void UpdateUserState(string settingsKey);
    }
}
