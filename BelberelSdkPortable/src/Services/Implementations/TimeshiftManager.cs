/*
 * Keeps the seek and timeshift state of one PlayerModel and turns seek requests into player
 * positions. SetupModelForTimeshift installs the model and must run before the rest: it decides
 * whether timeshift is on from the asset, the user's channel list and the SDK configuration, picks
 * the allowed rewind window, sets the seek flags and, for timeshifted channels, moves the start
 * time earlier by a margin. Every seek goes through SeekToTime, which hands timeshifted channels
 * to SetTimeshiftedProgress to clamp the target between the allowed window and the live edge, and
 * passes other video types straight to the player. Margins and scroll steps come from settings
 * read once in the constructor.
 */
using System;
using System.Linq;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Portable.Services.Implementations
{
	public class TimeshiftManager : ITimeshiftManager
	{
		private readonly IConfigurationContainer<BelberelSdkConfiguration> playerConfigurationContainer;
		private readonly IPlayerLogic playerLogic;
		private readonly ISettingsManager settingsManager;
		private readonly IUserManager userManager;
		private readonly IToastService toastService;
		private readonly IStringsService stringsService;
		private readonly IChromecastService chromecastService;
		private readonly ITrackersManager trackersManager;
		/// <summary>
		/// Starts as a fresh PlayerModel and is replaced by SetupModelForTimeshift; every other
		/// member reads and mutates whichever instance is current, which after setup is the
		/// caller's own object.
		/// </summary>
		private PlayerModel playerModel;

		public TimeshiftManager(
			IConfigurationContainer<BelberelSdkConfiguration> playerConfigurationContainer,
			IPlayerLogic playerLogic,
			ISettingsManager settingsManager,
			IUserManager userManager,
			IToastService toastService,
			IStringsService stringsService,
			IChromecastService chromecastService,
			ITrackersManager trackersManager)
		{
			this.playerConfigurationContainer = playerConfigurationContainer;
			this.playerLogic = playerLogic;
			this.settingsManager = settingsManager;
			this.userManager = userManager;
			this.toastService = toastService;
			this.stringsService = stringsService;
			this.chromecastService = chromecastService;
			this.trackersManager = trackersManager;

			playerModel = new PlayerModel();

			// Settings are read once here with the given defaults, so later setting changes need a
			// new instance. StartTimeMinutesMargin is in minutes and StartOver converts it to
			// seconds.
			StartTimeTimeshiftSecondsMargin = this.settingsManager.GetSetting<int>("Belberel.Player.Common.Config.StartTimeTimeshiftSecondsMargin", 300);
			BackwardScrollSeconds = this.settingsManager.GetSetting<int>("Belberel.Player.Common.Config.BackwardScrollSeconds", 15);
			ForwardScrollSeconds = this.settingsManager.GetSetting<int>("Belberel.Player.Common.Config.ForwardScrollSeconds", 30);
			StartTimeMinutesMargin = this.settingsManager.GetSetting<int>("Video.Pvr.General.StartTimeMinutesMargin", 5);
		}

		/// <summary>
		/// Distance in seconds kept behind the live edge, taken from the player on each access and
		/// truncated to int; the allowed-window and go-live checks all add or subtract it.
		/// </summary>
		public int LiveBufferMarginSeconds => (int)playerLogic.GetSuggestedPresentationDelay();

		public int StartTimeTimeshiftSecondsMargin { get; private set; }
		public int BackwardScrollSeconds { get; private set; }
		public int ForwardScrollSeconds { get; private set; }
		public int StartTimeMinutesMargin { get; private set; }

		public bool CheckIsBeforeAllowedBuffer()
		{
			bool result = false;

			// With no window there is no limit to exceed, so this reports false when timeshift is
			// off or when neither source gave a window.
			if (!playerModel.TimeshiftModel.AllowedTimeShiftSeconds.HasValue)
				return result;

			// Example: a window of 3600 and a margin of 30 give a limit of 3630, so a live offset
			// of 3700 returns true and 3600 returns false.
			if (GetTimeFromBufferEnd() > playerModel.TimeshiftModel.AllowedTimeShiftSeconds.Value + LiveBufferMarginSeconds)
				result = true;

			return result;
		}

		public void ForceTimeshiftEnabledState(bool timeshiftState)
		{
			playerModel.TimeshiftModel.IsTimeshiftEnabled = timeshiftState;
		}

		public long GetBufferedProgress(DateTimeOffset? startTime)
		{
			long result = 0;

			// Channels derive progress from the wall clock; other types ask the player.
			if (playerModel.VideoType == VideoType.Channel)
			{
				if (startTime != null)
				{
					// Seconds since the programme start; with timeshift on, the live margin is
					// taken off, e.g. a start 600 s ago and a margin of 20 give 580. A null start
					// leaves 0.
					result = (long)(DateTimeOffset.Now - startTime.Value).TotalSeconds;

					if (playerModel.TimeshiftModel.IsTimeshiftEnabled)
						result -= LiveBufferMarginSeconds;
				}
			}
			else
			{
				result = playerLogic.GetBufferedProgress();
			}

			return result;
		}

		public int GetTimeShiftOffsetSeconds()
		{
			// Only a timeshifted channel can be behind live; everything else reports 0.
			if (playerModel.VideoType != VideoType.Channel || !playerModel.TimeshiftModel.IsTimeshiftEnabled)
			{
				return 0;
			}

			// While casting, the cast device's offset is used instead of the local player's.
			if (chromecastService.IsCastingMedia)
			{
				var offsetTimeSpan = chromecastService.GetTimeShiftOffset();
				
				return (int)offsetTimeSpan.TotalSeconds;
			}

			var progress = (int)(playerLogic?.GetProgressForLive() ?? 0);
			var duration = (int)(playerLogic?.GetDuration() ?? 0);
			// Duration minus live progress, e.g. 1000 - 995 = 5 seconds behind live.
			var offset = duration - progress;

			return offset;
		}

		public double GetTimeshiftedProgress(DateTimeOffset? startTime)
		{
			if (!startTime.HasValue)
				return 0;

			var bufferProgressSeconds = GetTimeFromBufferEnd();

			// Seconds elapsed since startTime less the live offset: a start 1000 s ago with an
			// offset of 100 gives 900.
			return (DateTimeOffset.Now - startTime.Value.AddSeconds(bufferProgressSeconds)).TotalSeconds;
		}

		public double SeekBackward()
		{
			double result = 0;
			// At progress 0 or below nothing is sought and 0 is returned; otherwise SeekToTime
			// applies the channel or asset rules.
			if (playerModel.TimeModel.Progress > 0)
				result = SeekToTime(playerModel.TimeModel.Progress - BackwardScrollSeconds);

			return result;
		}

		public double SeekForward()
		{
			double result = 0;
			// Same guard as SeekBackward, stepping ForwardScrollSeconds ahead instead.
			if (playerModel.TimeModel.Progress > 0)
				result = SeekToTime(playerModel.TimeModel.Progress + ForwardScrollSeconds);

			return result;
		}

		public void SeekToLive()
		{
			if (playerModel.VideoType == VideoType.Channel)
			{
				// Targets the end of the channel timeline; for a programme still airing, that end
				// lies after now, so SetTimeshiftedProgress pins the position to the live edge
				// minus the margin.
				if (playerModel.TimeModel.Duration != null)
					SetTimeshiftedProgress(playerModel.TimeModel.Duration.Value.TotalSeconds);
			}
		}

		public double SeekToTime(double seekSeconds)
		{
			// A channel without timeshift matches neither branch, so nothing is sought and the
			// requested value comes back unchanged.
			double result = seekSeconds;

			// Setup for channel
			if (playerModel.VideoType == VideoType.Channel && playerModel.TimeshiftModel.IsTimeshiftEnabled)
			{
				// The returned value is in timeline seconds, not the player position that was set.
				result = SetTimeshiftedProgress(seekSeconds);

				// Update if can seek backward
				UpdateTimeshiftFlag();
			}
			else
			{

				// Setup for other assets
				if (playerModel.VideoType != VideoType.Channel)
				{
					if (playerModel.TimeModel.Duration != null)
					{
						// Because previous player has issues with seeking when
						// the progress is equal to the duration ("End of stream.." error exception)
						if (seekSeconds >= playerModel.TimeModel.Duration.Value.TotalSeconds)
						{
							// Example: a duration of 3600 and a seek to 3700 set the player to
							// 3599, while the requested 3700 is still returned.
							playerLogic.SetProgress((int)playerModel.TimeModel.Duration.Value.TotalSeconds - 1);
							return result;
						}
					}

					playerLogic.SetProgress((int)seekSeconds);
				}
			}

			return result;
		}

		/// <summary>
		/// The flags are computed in order because each uses the one before: enabled, then the
		/// window, then CanSeek, then the backward and forward flags. For timeshifted channels the
		/// start moves back by StartTimeTimeshiftSecondsMargin, e.g. 300 s, and Duration grows by
		/// the same amount; other channels only recompute Duration from the end and start times.
		/// </summary>
		public void SetupModelForTimeshift(PlayerModel playerModel, bool allowSeekOnStartup)
		{
			// The caller's model is kept and changed in place from here on.
			this.playerModel = playerModel;

			// Is timeshift enabled
			this.playerModel.TimeshiftModel.IsTimeshiftEnabled = GetIsTimeshiftEnabled(this.playerModel.AssetDetails);

			// Null when timeshift is off; it can also be null when timeshift is on if neither the
			// profile nor the asset gives a limit, in which case only the live margin bounds
			// seeking.
			this.playerModel.TimeshiftModel.AllowedTimeShiftSeconds = !this.playerModel.TimeshiftModel.IsTimeshiftEnabled
				? null
				: GetAllowedTimeshiftSeconds(this.playerModel.AssetDetails);

			// Can seek - Live can seek only if is timeshift enabled
			this.playerModel.TimeshiftModel.CanSeek = this.playerModel.VideoType != VideoType.Channel ||
													  (this.playerModel.VideoType == VideoType.Channel &&
													  this.playerModel.TimeshiftModel.IsTimeshiftEnabled);

			// Can seek backward - Live only if it can seek
			this.playerModel.TimeshiftModel.CanSeekBackward = this.playerModel.VideoType != VideoType.Channel
				? this.playerModel.TimeModel.StartPositionSpan != null &&
				  this.playerModel.TimeModel.StartPositionSpan.Value > TimeSpan.FromSeconds(0)
				: this.playerModel.TimeshiftModel.CanSeek;

			// Can seek forward - never Live
			this.playerModel.TimeshiftModel.CanSeekForward = this.playerModel.VideoType != VideoType.Channel;

			// Slider transparent is true if it cannot seek
			this.playerModel.TimeshiftModel.IsSliderInputTransparent = !this.playerModel.TimeshiftModel.CanSeek;

			// Time Shift
			if (this.playerModel.VideoType != VideoType.Channel)
				return;

			// Timeshift UI model for channels
			// Is timeshift enabled for channel we must correct the start time to match buffered progress
			if (this.playerModel.TimeshiftModel.IsTimeshiftEnabled)
			{
				// Adjust start time, to have extra space for rewind buttons
				this.playerModel.TimeModel.StartTimeValue =
					this.playerModel.TimeModel.StartTimeValue.Value.AddSeconds(-StartTimeTimeshiftSecondsMargin);

				// Recalculate buffer when rewind for player options model
				this.playerModel.TimeModel.Duration = this.playerModel.TimeModel.EndTimeValue -
													  this.playerModel.TimeModel.StartTimeValue;

				// Jumps to live during setup only when the caller permits it and the model is
				// already marked as timeshifted.
				if (allowSeekOnStartup && this.playerModel.TimeshiftModel.IsInTimeShiftMode)
					SeekToLive();
			}
			else
			{
				// Recalculate buffer when rewind for player options model
				this.playerModel.TimeModel.Duration = this.playerModel.TimeModel.EndTimeValue -
													  this.playerModel.TimeModel.StartTimeValue;
			}
		}

		public int StartOver()
		{
			int startPoint;
			switch (playerModel.VideoType)
			{
				case VideoType.Channel:
					// Because setup moved a timeshifted channel's start back by this same margin,
					// seeking here lands on the programme's original start.
					startPoint = StartTimeTimeshiftSecondsMargin;
					break;
				case VideoType.Recording:
					// Recordings skip the padding before the programme, e.g. 5 minutes become 300
					// seconds.
					startPoint = StartTimeMinutesMargin * 60;
					break;
				case VideoType.Tvod:
				case VideoType.Vod:
					startPoint = 0;
					break;
				default:
					// Any other video type is rejected before any seek happens.
					throw new Exception("VideoType not valid");
			}

			SeekToTime(startPoint);

			// Returns the requested point, not the position the seek actually reached.
			return startPoint;
		}

		public void UpdateTimeshiftFlag()
		{
			// Does nothing when the model or its parts are missing.
			if (playerModel?.TimeshiftModel == null || playerModel?.TimeModel == null)
				return;

			// Backward seeking is allowed whenever progress is above 0.
			playerModel.TimeshiftModel.CanSeekBackward = 0 < playerModel.TimeModel.Progress;
		}

		/// <summary>
		/// Get time offset from live stream, in seconds.
		/// </summary>
		/// <returns>Value from 0 if is live, or greater. E.g. if BufferProgress = 1000 (sec) and ProgressForLive = 995 (sec), result will be 5 (sec)</returns>
		private int GetTimeFromBufferEnd()
		{
			var ale = (int)playerLogic.GetProgressForLive();
			var apl = (int)playerLogic.GetDuration();

			// Both values are truncated to whole seconds before subtracting.
			return apl - ale;
		}

		private bool GetIsTimeshiftEnabled(IPlayAssetModel playAssetModel)
		{
			var isTimeshiftEnabled = playAssetModel.IsTimeshiftEnabled;
			// A null channel list allows timeshift, but a list without this channel, or with it
			// disabled, forbids it. All three conditions must hold.
			var isTimeshiftAllowed = userManager.UserProfile.AvailableChannels?.Any(
				s => s.Id == playAssetModel.ChannelId && s.TimeshiftEnabled) ?? true;
			return isTimeshiftEnabled && isTimeshiftAllowed && playerConfigurationContainer.Configuration.IsTimeshiftEnabled;
		}

		private int? GetAllowedTimeshiftSeconds(IPlayAssetModel assetModel)
		{
			int? userProfileAllowed =
				userManager.UserProfile.AvailableChannels?.FirstOrDefault(s => s.Id == assetModel.ChannelId)
					?.TimeshiftSeconds;
			int? mdsAllowed = assetModel.TimeshiftSeconds;
			int? result;

			// The stricter limit wins when both exist, e.g. profile 7200 and asset 3600 give 3600;
			// with one source that one is used, and with none the result is null.
			if (userProfileAllowed != null && mdsAllowed != null)
				result = Math.Min(userProfileAllowed.Value, mdsAllowed.Value);
			else
				result = userProfileAllowed ?? mdsAllowed;

			return result;
		}

		private double GetAssetProgress(double bufferProgressSeconds)
		{
			var assetDurationSeconds = (int)playerLogic.GetDuration();

			// Without a player duration or a start time there is no timeline to map onto, so the
			// result is 0.
			if (assetDurationSeconds == 0 || playerModel.TimeModel.StartTimeValue == null)
				return 0;

			// Maps a player position onto seconds since the start: with a start 2000 s ago, a
			// duration of 1800 and position 1500, the result is 1500 - (1800 - 2000) = 1700.
			return (DateTimeOffset.Now.AddSeconds(bufferProgressSeconds) - (playerModel.TimeModel.StartTimeValue.Value.AddSeconds(assetDurationSeconds))).TotalSeconds;
		}

		private double SetTimeshiftedProgress(double timeshiftProgressSeconds)
		{
			var assetProgressSeconds = timeshiftProgressSeconds;

			// Without a start time the target cannot be placed in wall-clock time, so no seek
			// happens and the input is returned.
			if (playerModel.TimeModel.StartTimeValue == null)
				return assetProgressSeconds;

			// A target before the timeline start is pinned to 0 and backward seeking is switched
			// off.
			if (timeshiftProgressSeconds < 0)
			{
				timeshiftProgressSeconds = 0;

				playerModel.TimeshiftModel.CanSeekBackward = false;
			}

			var durationSeconds = (int)playerLogic.GetDuration();

			// A zero player duration means there is no buffer yet; nothing is sought and the
			// original input is returned.
			if (durationSeconds == 0)
				return assetProgressSeconds;

			// Assumes a position behind live; the go-live step below clears both flags again.
			playerModel.TimeshiftModel.IsInTimeShiftMode = true;
			playerModel.TimeshiftModel.CanSeekForward = true;

			// tsoSeconds is how far the target lies behind now, and the player position is set
			// that far before the buffer end. Example: a start 1800 s ago, target 600 and duration
			// 3600 give 1200 and 2400.
			var tsoSeconds = (int)(DateTimeOffset.Now -
								(playerModel.TimeModel.StartTimeValue.Value.AddSeconds(timeshiftProgressSeconds))).
								TotalSeconds;
			var progressSeconds = durationSeconds - tsoSeconds;
			var endMarginSec = LiveBufferMarginSeconds;

			if (playerModel.TimeshiftModel.AllowedTimeShiftSeconds != null)
			{
				// A target older than the window plus the margin is pinned to the oldest allowed
				// point: a window of 900 and a margin of 30 turn the example into 3600 - 930 =
				// 2670.
				if (tsoSeconds > playerModel.TimeshiftModel.AllowedTimeShiftSeconds.Value + endMarginSec)
				{
					progressSeconds = durationSeconds - playerModel.TimeshiftModel.AllowedTimeShiftSeconds.Value - endMarginSec;
					TryDisplayStartoverAlert(timeshiftProgressSeconds);
				}
			}
			else
			{
				// Without a window, the only floor is the margin from the buffer start.
				if (progressSeconds < endMarginSec)
				{
					progressSeconds = endMarginSec;
					TryDisplayStartoverAlert(timeshiftProgressSeconds);
				}
			}


			// Go live if needed
			if (progressSeconds > durationSeconds - endMarginSec)
			{
				// Positions within the margin of the buffer end count as live: the position is
				// pinned there, the timeshift flags are reset and the tracker gets a seek-to-live
				// event.
				progressSeconds = durationSeconds - endMarginSec;

				playerModel.TimeshiftModel.IsInTimeShiftMode = false;
				playerModel.TimeshiftModel.CanSeekForward = false;

				trackersManager.HandleSeekToLivePressed();
			}

			// We use additional player seek to continue refreshing buffered progress, when we already are on live
			var progressForLive = (int)playerLogic.GetProgress() - (int)playerLogic.GetProgressForLive();
			playerLogic.SetProgress(progressSeconds + progressForLive);

			// Callers get the timeline value, not the player position.
			assetProgressSeconds = GetAssetProgress(progressSeconds);

			return assetProgressSeconds;
		}

		private void TryDisplayStartoverAlert(double assetProgressSeconds)
		{
			// Warns only when the requested point falls within the first
			// StartTimeTimeshiftSecondsMargin seconds of the timeline, e.g. 120 with the default
			// 300, and only on the clamping paths that call this.
			if (assetProgressSeconds <= StartTimeTimeshiftSecondsMargin)
				toastService.ShowToast(stringsService.Format("sdk.startOverWarning"), ToastLength.Long);
		}
	}
}
