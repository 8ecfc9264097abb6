/*
 * Fans player events and settings out to every tracking service resolved by TrackerType, and
 * builds the tracker configurations those services receive. The constructor reads the analytics
 * config, a fallback Youbora account name and a start-time margin from settings.
 * InitializeTrackers turns these into one shared configuration list and passes that list to each
 * tracker's Init. The Youbora configuration comes from the platform entry when that entry is
 * enabled, and otherwise from the fallback account name, so after initialization the list holds at
 * least one Youbora entry.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Extensions;
using Xamarin.Essentials;
using Dordenor.Player.Plugins.Abstractions.Data;
using Dordenor.Video.Contracts;
using Dordenor.Player.Plugins.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Tiles;

namespace Belberel.Sdk.Portable.Services.Implementations
{
	public class TrackersManager : ITrackersManager
	{
		readonly IDevicePlatform devicePlatform;
		readonly IUserManager userManager;
		readonly IDevicesService devicesService;

		readonly AnalyticsClientConfig analyticsClientConfig;

		readonly string youboraAccountName;
		/// <summary>
		/// Every public member below loops over this list in its resolved order; it is filled in
		/// the constructor and not reassigned.
		/// </summary>
		readonly List<ITrackingService> trackersList;
		List<ITrackerConfiguration> trackersConfigurations = new List<ITrackerConfiguration>();

		/// <summary>
		/// Set by either Youbora path; InitializeTrackers reads it to decide whether the
		/// settings-based fallback is needed.
		/// </summary>
		bool isYouboraSet;
		int startTimeMinutesMargin;

		public TrackersManager(ISettingsManager settingsManager, IUserManager userManager,
			Autofac.Features.Indexed.IIndex<TrackerType, ITrackingService> trackingServices, 
			IDevicePlatform devicePlatform, IDevicesService devicesService)
		{
			this.devicePlatform = devicePlatform;
			this.userManager = userManager;
			this.devicesService = devicesService;

			//configurations
			analyticsClientConfig = settingsManager.GetSetting<AnalyticsClientConfig>("Video.Analytics.PlatformAnalyticsClientConfig");
			youboraAccountName = settingsManager.GetSetting<string>("Belberel.Player.Common.Config.YouboraAccountName");
			// Passed to GetSetting with 5 as the fallback value; only the Nurago configuration
			// carries this margin.
			startTimeMinutesMargin =  settingsManager.GetSetting<int>("Video.Pvr.General.StartTimeMinutesMargin", 5);
			trackersList = trackingServices.ToList();
		}

		#region Public
		
		public object Player { set => trackersList.ForEach(x => x.Player = value); }

		public void HandlePlayerInitialized() => trackersList.ForEach(x => x.HandlePlayerInitialized());

		public void HandlePlayerReleased() => trackersList.ForEach(x => x.HandlePlayerReleased());

		public void HandleRestartPressed() => trackersList.ForEach(x => x.HandleRestartPressed());

		public void HandleSeekToLivePressed() => trackersList.ForEach(x => x.HandleSeekToLivePressed());
		public void InitializeTrackers()
		{
			if(analyticsClientConfig != null)
				CreateConfigurations(analyticsClientConfig);

			// Must run after CreateConfigurations, since the flag tested here is set there; the
			// account name from settings is used only when no enabled platform Youbora entry was
			// found.
			if (!isYouboraSet)
				ConfigureYouboraOldStyle();

			// Each tracker receives the same whole list of configurations, whatever their type.
			trackersList.ForEach(x => x.Init(trackersConfigurations));
		}

		public void OnOrientationChange(PageOrientation orientation)
		{
			// On anything but a phone, orientation is ignored and the fullscreen flag stays as
			// last set.
			if (DeviceInfo.Idiom != DeviceIdiom.Phone)
			{
				return;
			}

			// Only LandscapeLeft counts as fullscreen; any other orientation value sends false to
			// every tracker.
			SetIsFullscreen(orientation == PageOrientation.LandscapeLeft);
		}

		public void SetIsFullscreen(bool isFullscreen) => trackersList.ForEach(x => x.SetIsFullscreen(isFullscreen));

		public void SetMetadata(TrackingMetadata trackingMetadata) =>
			trackersList.ForEach(x => x.SetMetadata(trackingMetadata));
		#endregion

		#region Private

		void CreateConfigurations(AnalyticsClientConfig analyticsClientConfig)
		{
			string platform = devicePlatform.PlatformCodename;
			// Takes the first Platforms entry whose key equals the device's platform codename.
			// With a null config, null Platforms or no match, entry is null and nothing is added,
			// which leaves Youbora to the fallback.
			var entry = analyticsClientConfig?.Platforms?.Where(x => x.Key == platform)
				.Select(x => new {x.Key, x.Value}).FirstOrDefault();
			if (entry == null)
				return;

			var entryValue = entry.Value;
			TryConfigureNurago(entryValue.nuragoConfig);
			TryConfigureYoubora(entryValue.youboraConfig);
		}
		void TryConfigureNurago(NuragoConfig nuragoConfig)
		{
			if(nuragoConfig == null || !nuragoConfig.Enabled) return;
				// A missing or disabled Nurago config adds nothing. The mappings translate
				// TrackingVideoType into clip-type labels: for example, ChannelCatchup reports as
				// "Live" and ChannelCatchupStartOver as "Live_restart", and types not listed have
				// no entry.
				Dictionary<TrackingVideoType, string> clipTypesMappings =
					new Dictionary<TrackingVideoType, string>()
					{
						{TrackingVideoType.ChannelLive, "Live"},
						{TrackingVideoType.ChannelCatchup, "Live"},
						{TrackingVideoType.ChannelCatchupStartOver, "Live_restart"},
						{TrackingVideoType.ZappingThumbnail, "Live"},
						{TrackingVideoType.Vod, "Additional_content"}
					};

				// A null user id is sent to Nurago as "unknown", whereas both Youbora paths pass
				// UserId through unchanged, null included.
				trackersConfigurations.Add(new NuragoTrackerConfiguration
				{
					PlayerId = nuragoConfig.PlayerId,
					IsLoggingEnabled = false,
					UserId = userManager.UserInfo.UserId ?? "unknown",
					ClipTypesMappings = clipTypesMappings,
					ConfigUrl = nuragoConfig.ConfigUrl,
					MediaId = nuragoConfig.MediaId,
					DeviceId = devicesService.DeviceId,
					StartTimeMinutesMargin = startTimeMinutesMargin
				});
		}

		void TryConfigureYoubora(YouboraConfig youboraConfig)
		{
			if(youboraConfig == null || !youboraConfig.Enabled) return;
			trackersConfigurations.Add(new YouboraTrackerConfiguration
			{
				AccountCode = youboraConfig.AccountName,
				IsLoggingEnabled = false,
				UserId = userManager.UserInfo.UserId,
			});
			isYouboraSet = true;
		}

		void ConfigureYouboraOldStyle()
		{
			trackersConfigurations.Add(new YouboraTrackerConfiguration()
			{
				AccountCode = youboraAccountName,
				IsLoggingEnabled = false,
				UserId = userManager.UserInfo.UserId,
			});
			isYouboraSet = true;
		}
		#endregion
	}
}
