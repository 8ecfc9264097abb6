/*
 * Tracks a snapshot of login status, parental control state and user id for each caller-chosen
 * key, so callers can ask whether the user's state differs from when they last recorded it.
 * Snapshots live in a concurrent dictionary. That dictionary is emptied whenever the user manager
 * signals a user state change, or signals a profile that the keyed comparer finds different. A key
 * with no stored snapshot counts as changed. Disposing ends both subscriptions.
 */
using Autofac;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Data;
using System;
using System.Collections.Concurrent;
using System.Reactive.Linq;

namespace Belberel.Sdk.Portable.Services.Implementations
{
	public class UserStateManager : IUserStateManager, IDisposable
	{
		readonly IParentalControlManager parentalControlManager;
		readonly IUserManager userManager;
		readonly IUserProfileComparer userProfileComparer;

		readonly IDisposable userStateSubscription;
		readonly IDisposable userProfileReadySubscription;

		bool disposed;

		readonly ConcurrentDictionary<string, UserStateSettings> userStateSettings;

		public UserStateManager(IParentalControlManager parentalControlManager, IUserManager userManager, ILifetimeScope scope)
		{
			this.parentalControlManager = parentalControlManager;
			this.userManager = userManager;

			userProfileComparer = scope.ResolveKeyed<IUserProfileComparer>("UserStateProfileComparer");

			// The subscriptions are kept in fields so Dispose can end them.
			userStateSubscription = userManager.WhenUserStateChanged.Subscribe(OnUserStateChanged);
			userProfileReadySubscription = userManager.WhenUserProfileReady.Subscribe(OnUserProfileReady);

			userStateSettings = new ConcurrentDictionary<string, UserStateSettings>();
		}

		void OnUserStateChanged(UserInfo userInfo)
		{
			userStateSettings.Clear();
		}

		void OnUserProfileReady(ProfilesContainer profilesContainer)
		{
			// Equal profiles leave snapshots in place; only a profile difference forces every key
			// to report a change again.
			if (userProfileComparer.Compare(profilesContainer))
			{
				return;
			}

			userStateSettings.Clear();
		}

		public UserStateSettings GetUserStateSettings(string settingsKey)
		{
			ParentalControlState pcState = ParentalControlState.None;

			if (userManager.IsLoggedIn)
			{
				// Logged-out users get None; when logged in, IsParentalControlEnabled true maps to
				// Unlocked and false to Locked.
				pcState = parentalControlManager.ParentalControl.IsParentalControlEnabled ? ParentalControlState.Unlocked : ParentalControlState.Locked;
			}

			return new UserStateSettings(userManager.IsLoggedIn, pcState, userManager.UserInfo.UserId, settingsKey);
		}

		public bool HasUserStateChanged(string settingsKey)
		{
			// The first query for a key stores the current snapshot and returns true. Later
			// queries compare without storing, so the stored snapshot only moves forward through
			// UpdateUserState or through a first query after clearing.
			if (!userStateSettings.TryGetValue(settingsKey, out var settings) || settings == null)
			{
				userStateSettings[settingsKey] = GetUserStateSettings(settingsKey);
				return true;
			}

			return !GetUserStateSettings(settingsKey).Equals(settings);
		}

		public void UpdateUserState(string settingsKey)
		{
			userStateSettings[settingsKey] = GetUserStateSettings(settingsKey);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Guarded by the flag so repeated Dispose calls do not dispose the subscriptions
			// twice.
			if (!disposed)
			{
				if (disposing)
				{
					userStateSubscription.Dispose();
					userProfileReadySubscription.Dispose();
				}

				disposed = true;
			}
		}
	}
}
