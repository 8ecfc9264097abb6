/*
 * The user's session, profile and account actions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IUserManager
    {
        UserInfo UserInfo { get; set; }

        GetProfileResponse UserProfile { get; set; }

        IObservable<RegisterResponse> WhenRegistrationCompleted { get; }

        IObservable<ProfilesContainer> WhenUserProfileReady { get; }

        IObservable<UserInfo> WhenUserStateChanged { get; }

        bool IsLoggedIn { get; }

        bool IsLogged { get; }

        Task GetUserProfileAsync();

        Task<bool> AuthenticateAsync(string login, string password, IDictionary<string, string> additionalInfo, bool saveCredentials);

        Task<bool> LogInAgainAsync();

        Task LogoutAsync();

        Task<bool> RegisterAsync(string email, string password, IDictionary<string, bool> agreements, UserSex? userSex = null, DateTimeOffset? birthdate = null);

        Task UpdateUserPasswordAsync(string password);

        void HandleExpiredSession();
    }
}
