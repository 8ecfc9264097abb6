using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Autofac.Features.Indexed;
using Dordenor.Go.Contracts.Configurations;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Sdk.Portable.Sentry.Data;
using Dordenor.Sdk.Portable.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Definitions;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using Belberel.Sdk.Portable.Extensions;
using Belberel.Social.Abstractions.Infrastructure;
using Belberel.Social.Abstractions.Services;
using Xamarin.Essentials;

namespace Belberel.Sdk.Portable.Services
{
    public class UserManager : IUserManager, IDisposable
    {
        private const string credentialsUserIdKey = "userid";
        private bool disposed;
        private readonly IAlertService alertService;
        private readonly IAnaliticsService analyticsService;
        private readonly AppSettings appSettings;
        private readonly IAppDataContainer<BelberelSdkAppData> appDataContainer;
        private readonly ICredentialsService credentialsService;
        private readonly IDordenorGoAccountApiService accountApiService;
        private readonly IBelberelPushRegistration pushRegistration;
        private readonly ILocalizationService localizationService;
        private readonly ILocalPvrDevicesManager localPvrDevicesManager;
        private readonly IParentalControlManager parentalControlManager;
        private readonly IRegionManager regionManager;
        private readonly IResponseHandler responseHandler;
        private readonly ISentryClient sentryClient;
        private readonly ISettingsManager settingsManager;
        private readonly IStringsService stringsService;
        private readonly IToastService toastService;
        private readonly ITokenManager tokenManager;
        private readonly IUserProfileApiService userProfileApiService;
        private readonly ISubject<RegisterResponse> whenRegistrationCompleted = new Subject<RegisterResponse>();
        private readonly ISubject<ProfilesContainer> whenUserProfileReady = new Subject<ProfilesContainer>();
        private readonly ISubject<UserInfo> whenUserStateChanged = new Subject<UserInfo>();
        private readonly Dictionary<string, ISocialLoginService> socialLoginServices;
        private readonly SemaphoreSlim backgroundLoginSemaphoreSlim = new SemaphoreSlim(1, 1);
        private readonly IAuthenticationErrorHandler authenticationErrorHandler;

        public UserManager(
            IAlertService alertService,
            IAnaliticsService analyticsService,
            AppSettings appSettings,
            IAppDataContainer<BelberelSdkAppData> appDataContainer,
            ICredentialsService credentialsService,
            IDordenorGoAccountApiService accountApiService,
            IBelberelPushRegistration pushRegistration,
            ILocalizationService localizationService,
            ILocalPvrDevicesManager localPvrDevicesManager,
            IParentalControlManager parentalControlManager,
            IRegionManager regionManager,
            IResponseHandler responseHandler,
            ISentryClient sentryClient,
            ISettingsManager settingsManager,
            IStringsService stringsService,
            IToastService toastService,
            ITokenManager tokenManager,
            IUserProfileApiService userProfileApiService,
            IIndex<string, ISocialLoginService> socialLoginServicesIndex,
            ILifetimeScope scope)
        {
            this.alertService = alertService;
            this.analyticsService = analyticsService;
            this.appSettings = appSettings;
            this.appDataContainer = appDataContainer;
            this.credentialsService = credentialsService;
            this.accountApiService = accountApiService;
            this.pushRegistration = pushRegistration;
            this.localizationService = localizationService;
            this.localPvrDevicesManager = localPvrDevicesManager;
            this.parentalControlManager = parentalControlManager;
            this.regionManager = regionManager;
            this.responseHandler = responseHandler;
            this.sentryClient = sentryClient;
            this.settingsManager = settingsManager;
            this.stringsService = stringsService;
            this.toastService = toastService;
            this.tokenManager = tokenManager;
            this.userProfileApiService = userProfileApiService;
            socialLoginServices = socialLoginServicesIndex.ToDictionary(typeof(SocialConstants.Services));
            authenticationErrorHandler = scope.ResolveOptional<IAuthenticationErrorHandler>();

            UserInfo = new UserInfo();
            UserProfile = new GetProfileResponse();
            whenUserProfileReady.Subscribe(SaveFavorites);
            whenUserProfileReady.Subscribe(ClearRecordings);
            whenUserProfileReady.Subscribe(UpdateSentryLoggingLevel);
        }

        public GetProfileResponse UserProfile { get; set; }

        public IObservable<RegisterResponse> WhenRegistrationCompleted => whenRegistrationCompleted.AsObservable();

        public IObservable<ProfilesContainer> WhenUserProfileReady => whenUserProfileReady.AsObservable();

        public IObservable<UserInfo> WhenUserStateChanged => whenUserStateChanged.AsObservable();

        public bool IsLoggedIn => tokenManager.TokenValidity != TokenValidity.Empty;

        public bool IsLogged => IsLoggedIn;

        public UserInfo UserInfo { get; set; }

        public async Task<bool> LogInAgainAsync()
        {
            var result = false;

            result = await AutoLoginUsingTokenAsync();
            if (!result)
            {
                result = await BackgroundLoginAsync();
            }

            if (result)
            {
                sentryClient.AddTrail(new Breadcrumb("user.logged"));
            }

            return result;
        }

        public async Task LogoutAsync()
        {
            sentryClient.AddTrail(new Breadcrumb("user.loggedout"));

            var serviceName = await credentialsService.GetCustomPropertyAsync("Service");
            await pushRegistration.UnregisterFromPushAsync();

            await accountApiService.LogoutAsync(new LogoutArgs()
            {
                Token = tokenManager.Token
            });


            if (FindSocialService(serviceName, out var service))
            {
                await service.LogoutAsync();
            }

            toastService.ShowToast(stringsService.Format("sdk.logoutSuccessToast"));

            LogoutInternal();
        }

        public async Task<bool> AuthenticateAsync(string login, string password, IDictionary<string, string> additionalInfo, bool saveCredentials)
        {
            var returnValue = false;

            additionalInfo = additionalInfo ?? new Dictionary<string, string>();
            if (!additionalInfo.ContainsKey("Service"))
            {
                additionalInfo["Service"] = "Dordenor";
            }

            var loginResponse = await accountApiService.AuthenticateAsync(
                new AuthenticateArgs
                {
                    Login = login,
                    Password = password,
                    AdditionalInfo = additionalInfo.AsDictionary()
                });
            var response = loginResponse;

            if (response.ApiResponse?.Result != null
                && !response.ApiResponse.Result.Success
                && response.ApiResponse.Result.Code == 9006)
            {
                response.ApiResponse.Result.DisplayMessage = stringsService.Format("sdk.loginFailureBadLoginOrPassword");
            }

            if (response.ApiResponse?.Result != null
                && !response.ApiResponse.Result.Success
                && authenticationErrorHandler != null
                && response.ApiResponse.Result.Code == 10533)
            {
                UserProfile = response.ApiResponse.Profile;

                await authenticationErrorHandler.HandleMissingEmailAsync();

                return false;
            }
            await responseHandler.HandleAsync(
                response,
                async () =>
                {
                    if (!string.IsNullOrWhiteSpace(response.ApiResponse.Profile?.Login))
                    {
                        login = response.ApiResponse.Profile?.Login;
                    }

                    additionalInfo[credentialsUserIdKey] = response.ApiResponse.UserId.ToString();

                    UserInfo = new UserInfo()
                    {
                        DisplayName = login,
                        UserId = response.ApiResponse.UserId.ToString()
                    };

                    var oldUserProfile = UserProfile;
                    UserProfile = response.ApiResponse.Profile;

                    parentalControlManager.SaveParentalControlFromAttributes(response.ApiResponse.Profile.Attributes);

                    regionManager.UpdateRegions(UserProfile.Regions);

                    tokenManager.Token = response.ApiResponse.Token;
                    tokenManager.TokenExpirationTime = response.ApiResponse.TokenExpirationTime;

                    returnValue = true;

                    if (saveCredentials)
                    {
                        await credentialsService.SaveCredentialsAsync(login, password, additionalInfo);
                    }
                    Preferences.Set("token", response.ApiResponse.Token);
                    Preferences.Set("tokenExpirationTime", response.ApiResponse.TokenExpirationTime.ToString("o"));

                    await PostLoginActionsAsync(false);
                    whenUserProfileReady.OnNext(new ProfilesContainer(oldUserProfile, UserProfile));
                    whenUserStateChanged.OnNext(UserInfo);
                },
                async () =>
                {
                    var title = string.Empty;
                    var message = string.Empty;

                    if (response.ApiResponse.Result.Code == 9006
                      || response.ApiResponse.Result.Code == 10532)
                    {
                        title = stringsService.Format("sdk.loginAlertTitle");
                    }
                    else
                    {
                        title = appSettings.AppName;
                    }

                    if (response.ApiResponse.Result.Code == 10532)
                    {
                        message = $"{stringsService.Format("sdk.externalAuthenticationServiceNotAvailable")} ({10532})";
                    }
                    else if (response.ApiResponse.Result.Code == 9001)
                    {
                        message = stringsService.Format("sdk.inactiveAccountResend");
                    }

                    if (string.IsNullOrWhiteSpace(message))
                    {
                        message = responseHandler.GetErrorMessageBaseOnResponse(response?.ApiResponse?.Result);
                    }

                    await alertService.DisplayAlertAsync(title, message, stringsService.Format("sdk.ok"));
                });

            return returnValue;
        }



        public async Task GetUserProfileAsync()
        {
            var profileResponse = await userProfileApiService.GetUserProfileAsync(
                new GetProfileArgs()
                {
                    Token = tokenManager.Token
                });
            var response = profileResponse;

            await responseHandler.HandleAsync(
                response,
                () =>
            {
                var oldUserProfile = UserProfile;
                UserProfile = response.ApiResponse;
                regionManager.UpdateRegions(UserProfile.Regions);
                parentalControlManager.SaveParentalControlFromAttributes(response.ApiResponse.Attributes);

                whenUserProfileReady.OnNext(new ProfilesContainer(oldUserProfile, UserProfile));
            });
        }

        public async Task<bool> RegisterAsync(string email, string password, IDictionary<string, bool> agreements, UserSex? userSex = null, DateTimeOffset? birthdate = null)
        {
            var returnValue = false;

            agreements = agreements ?? new Dictionary<string, bool>();

            if (string.IsNullOrWhiteSpace(email) || string.IsNullOrWhiteSpace(password))
            {
                return false;
            }

            var registerResponse = await accountApiService.RegisterAsync(
                new RegisterArgs()
                {
                    Email = email,
                    Password = password,
                    Agreements = agreements.AsDictionary(),
                    Sex = userSex,
                    BirthDate = birthdate
                });
            var response = registerResponse;

            await responseHandler.HandleAsync(
                response,
                async () =>
                {
                    var userId = response.ApiResponse.UserId ?? 0;

                    var additionalInfo = new Dictionary<string, string>
                    {
                        [credentialsUserIdKey] = userId.ToString()
                    };

                    await credentialsService.SaveCredentialsAsync(email, password, additionalInfo);

                    Preferences.Set("token", response.ApiResponse.TokenValue);
                    Preferences.Set("tokenExpirationTime", response.ApiResponse.TokenExpirationTime.HasValue ? response.ApiResponse.TokenExpirationTime.Value.ToString("o") : null);
                    returnValue = true;
                    toastService.ShowToast(stringsService.Format("sdk.inactiveAccount", new { hours = response.ApiResponse.AuthorizationExpirationTimeInMinutes / 60 }), 5000);
                },
                async () =>
                {
                    var message = string.Empty;

                    if (response.ApiResponse.Result.Code == 9510)
                    {
                        message = stringsService.Format("sdk.loginAlreadyExists");
                    }
                    else if (response.ApiResponse.Result.Code == 9509)
                    {
                        message = stringsService.Format("sdk.passwordRequirementsMinLengthMobile", new { minLength = (response.ApiResponse.PolicyConfig?.MinLength ?? 0).ToString() });
                    }
                    else if (response.ApiResponse.Result.Code == 9018)
                    {
                        message = stringsService.Format("sdk.loginFacebookAlreadyExists");
                    }
                    else
                    {
                        message = $"{stringsService.Format("sdk.validationError")} ({response.ApiResponse.Result.Code})";
                    }

                    await alertService.DisplayAlertAsync(appSettings.AppName, message, stringsService.Format("sdk.ok"));
                });

            if (returnValue)
            {
                whenRegistrationCompleted.OnNext(response.ApiResponse);
                await AutoLoginUsingTokenAsync();
            }

            return returnValue;
        }

        public async Task UpdateUserPasswordAsync(string password)
        {
            await credentialsService.UpdatePasswordAsync(password);
        }

        public void HandleExpiredSession()
        {
            Preferences.Set("token", (string)null);
            Preferences.Set("tokenExpirationTime", (string)null);
        }

        private async Task<bool> BackgroundLoginAsync()
        {
            tokenManager.Token = null;
            tokenManager.TokenExpirationTime = null;

            var returnValue = false;

            await backgroundLoginSemaphoreSlim.WaitAsync();
            try
            {
                if (tokenManager.TokenValidity == TokenValidity.ValidToken)
                {
                    return true;
                }

                var credentials = await credentialsService.GetCredentialsAsync();

                var login = credentials.UserName;
                var password = credentials.Password;
                var customProperties = await credentialsService.ReadAllCustomPropertiesAsync();

                if (string.IsNullOrWhiteSpace(login) && string.IsNullOrWhiteSpace(password) && customProperties.Count == 0)
                {
                    return false;
                }

                returnValue = await AuthenticateAsync(login, password, customProperties, false);

                if (!returnValue)
                {
                    analyticsService.SendEvent(
                        "Error",
                        "Appeared",
                        "Auto Login");

                    LogoutInternal();
                }
            }
            finally
            {
                backgroundLoginSemaphoreSlim.Release();
            }

            return returnValue;
        }

        private async Task<bool> AutoLoginUsingTokenAsync()
        {
            var returnValue = false;

            var credentials = await credentialsService.GetCredentialsAsync();

            var token = Preferences.Get("token", string.Empty);
            var tokenExpiration = Preferences.Get("tokenExpirationTime", string.Empty);


            if (!string.IsNullOrWhiteSpace(token)
                && !string.IsNullOrWhiteSpace(tokenExpiration)
                && !string.IsNullOrWhiteSpace(credentials.UserName))
            {
                DateTimeOffset expirationDataTime;
                DateTimeOffset.TryParse(tokenExpiration, out expirationDataTime);
                var userId = await credentialsService.GetCustomPropertyAsync(credentialsUserIdKey);

                if (DateTimeOffset.Now < expirationDataTime)
                {
                    UserInfo = new UserInfo()
                    {
                        DisplayName = credentials.UserName,
                        UserId = userId,
                    };

                    tokenManager.Token = token;
                    tokenManager.TokenExpirationTime = expirationDataTime;

                    returnValue = true;

                    await PostLoginActionsAsync(true);
                }
            }

            return returnValue;
        }

        private async Task PostLoginActionsAsync(bool getUserProfile)
        {
            var parallelTaskService = new ParallelTaskService();
            if (getUserProfile)
            {
                parallelTaskService.AddTask(GetUserProfileAsync());
            }
            parallelTaskService.AddTask(pushRegistration.RegisterForPushAsync());
            await parallelTaskService.WaitForAllAsync();
        }

        private void SaveFavorites(ProfilesContainer profilesContainer)
        {
            if (profilesContainer.NewProfile == null)
            {
                return;
            }

            var userProfile = profilesContainer.NewProfile;

            Enum.TryParse(settingsManager.GetSetting<string>("Dordenor.Go.Config.ChannelListFavoritesDisplay"), out ChannelListFavoritesDisplayOption channelListFavoritesDisplayOption);

            var favoritesConfig = new FavoritesConfig()
            {
                DisplayOption = channelListFavoritesDisplayOption
            };

            if (userProfile.Playlists.TryGetValue("favourites", out var favorites))
            {
                favoritesConfig.Favorites.AddRange(favorites);
            }

            favoritesConfig.AreFavoritesDownloaded = true;
            appDataContainer.Data.Favorites = favoritesConfig;
        }

        private void LogoutInternal()
        {
            credentialsService.DeleteCredentials();
            regionManager.ClearRegions();

            tokenManager.Token = null;
            tokenManager.TokenExpirationTime = null;

            UserInfo.UserId = null;
            UserInfo.DisplayName = null;

            parentalControlManager.ResetParentalControl();

            appDataContainer.Data.Favorites = new FavoritesConfig();
            UserProfile = new GetProfileResponse();

            whenUserStateChanged.OnNext(UserInfo);
        }

        private void ClearRecordings(ProfilesContainer profilesContainer)
        {
            appDataContainer.Data.Recordings.RecordingsList = null;
            appDataContainer.Data.Recordings.LastUpdateDate = null;
            appDataContainer.Data.LocalPvrRecordings.RecordingsList = null;
            appDataContainer.Data.LocalPvrRecordings.LastUpdateDate = null;
        }

        private void UpdateSentryLoggingLevel(ProfilesContainer profilesContainer)
        {
            if(profilesContainer.NewProfile.SentryLevel == SentryLevelLogging.None)
            {
                return;
            }

            appDataContainer.Data.SentryLevelLogging = profilesContainer.NewProfile.SentryLevel;
        }

        private bool FindSocialService(string serviceKey, out ISocialLoginService socialLoginService)
        {
            if (string.IsNullOrWhiteSpace(serviceKey))
            {
                socialLoginService = null;
                return false;
            }

            return socialLoginServices.TryGetValue(serviceKey, out socialLoginService);
        }

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    whenRegistrationCompleted.OnCompleted();
                    whenUserProfileReady.OnCompleted();
                    whenUserStateChanged.OnCompleted();
                }

                disposed = true;
            }
        }

        #endregion
    }
}
