using Dordenor.Go.Contracts;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Contracts.Messages;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class DummyUserManager : IUserManager
    {
        private readonly ITokenManager tokenManager;
        /// <summary>
        /// A plain Subject keeps no history, so observers that subscribe late miss earlier
        /// registration events.
        /// </summary>
        private readonly ISubject<RegisterResponse> whenRegistrationCommpleted;
        private readonly ISubject<ProfilesContainer> whenUserProfileReady;

        public DummyUserManager(ITokenManager tokenManager)
        {
            this.tokenManager = tokenManager;
            UserInfo = new UserInfo();
            UserProfile = new GetProfileResponse();

            whenRegistrationCommpleted = new Subject<RegisterResponse>();
            whenUserProfileReady = new Subject<ProfilesContainer>();
        }

        public UserInfo UserInfo { get; set; }

        public GetProfileResponse UserProfile { get; set; }

        /// <summary>
        /// AsObservable hides the subject, so consumers can observe but cannot push values.
        /// </summary>
        public IObservable<RegisterResponse> WhenRegistrationCompleted { get => whenRegistrationCommpleted.AsObservable(); }

        public IObservable<ProfilesContainer> WhenUserProfileReady { get => whenUserProfileReady.AsObservable(); }

        /// <summary>
        /// Completes at once without emitting any value.
        /// </summary>
        public IObservable<UserInfo> WhenUserStateChanged { get => Observable.Empty<UserInfo>(); }

        public async Task GetUserProfileAsync()
        {
            await Task.Delay(100);
            // The previous and new profiles are paired so subscribers can compare them; here both
            // are empty GetProfileResponse objects.
            var old = UserProfile;
            UserProfile = new GetProfileResponse();
            whenUserProfileReady.OnNext(new ProfilesContainer(old, UserProfile));
        }

        /// <summary>
        /// Any token validity other than Invalid counts as logged in.
        /// </summary>
        public bool IsLoggedIn => tokenManager.TokenValidity != TokenValidity.Invalid;

        public bool IsLogged => IsLoggedIn;

        /// <summary>
        /// The credentials and options are ignored, and the result is true after the delay.
        /// </summary>
        public async Task<bool> AuthenticateAsync(string login, string password, IDictionary<string, string> additionalInfo, bool saveCredentials)
        {
            await Task.Delay(100);

            return true;
        }

        public async Task<bool> LogInAgainAsync()
        {
            await Task.Delay(100);

            return true;
        }

        public async Task LogoutAsync()
        {
            await Task.Delay(100);
        }

        public async Task<bool> RegisterAsync(string email, string password, IDictionary<string, bool> agreements, UserSex? userSex, DateTimeOffset? birthdate)
        {
            await Task.Delay(100);
            // Emits an empty response to current subscribers before returning true.
            whenRegistrationCommpleted.OnNext(new RegisterResponse());
            return true;
        }

        public async Task UpdateUserPasswordAsync(string password)
        {
            await Task.Delay(100);
        }

        /// <summary>
        /// Intentionally does nothing.
        /// </summary>
        public void HandleExpiredSession()
        {
        }
    }
}
