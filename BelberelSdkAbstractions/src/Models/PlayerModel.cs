/*
 * Holds the observable state of a video player screen: visibility flags for icons, popups and
 * options, buffering and playback flags, and child models for ads, recording, time, timeshift and
 * the audio, quality and subtitle tracks. Every settable property uses the same guard: if the new
 * value equals the stored one it returns, otherwise it stores the value and raises
 * OnPropertyChanged from BaseModel. IsAgeRatingIconVisible and PlaybackControlsVisibility are
 * computed from other state and raise no event of their own, so the setters of their inputs raise
 * them as well. Adding an input to either computed property means adding the matching notification
 * to that input's setter.
 */
using System;
using Dordenor.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Data;
using JetBrains.Annotations;

namespace Belberel.Sdk.Abstractions.Models
{
    public class PlayerModel : BaseModel
    {
        private AdModel adModel;
        /// <summary>
        /// Not set by the constructor, so it stays null until assigned; IsAgeRatingIconVisible
        /// copes with that through its null-conditional access.
        /// </summary>
        private IPlayAssetModel assetDetails;
        private TrackSettingsModel audioSettings;
        private string assetAvailableAsCatchup;
        private bool canWatchAsset;
        private bool captionVisibility;
        private bool controlsVisibility;
        private bool isAirPlayIconVisible;
        private bool isAudioOptionVisible;
        private bool isBeginBufferingEnded;
        /// <summary>
        /// Starts true, so a new model reports buffering before any setter runs; because this is a
        /// field initializer, no change event announces that starting value.
        /// </summary>
        private bool isBuffering = true;
        private bool isCatchupAvailablePopupVisible;
        private bool isMessageVisible;
        private bool isNextAssetPopupVisible;
        private bool isOnTextVisible;
        private bool isOptionsIconVisible;
        private bool isPlayButtonPressed;
        private bool isPlaylistModeEnabled;
        private bool isQualityOptionVisible;
        private bool isSubtitlesOptionVisible;
        private string messageCodename;
        private NextAssetModel nextAssetData;
        private TrackSettingsModel qualitySettings;
        private PlayerRecordingModel recordingModel;
        private TrackSettingsModel subtitleSettings;
        private PlayerTimeModel timeModel;
        private PlayerTimeshiftModel timeshiftModel;
        /// <summary>
        /// Not set by the constructor, so it starts at the enum's default value, which
        /// PlaybackControlsVisibility compares against VideoType.Live.
        /// </summary>
        private VideoType videoType;

        /// <summary>
        /// Assigns the seven child models through their property setters, not their fields. Each
        /// field is null at this point and object.Equals(null, newInstance) is false, so every
        /// assignment raises its change event during construction, and the TimeshiftModel
        /// assignment also raises PlaybackControlsVisibility. AssetDetails and NextAssetData are
        /// not created here and start null.
        /// </summary>
        public PlayerModel()
        {
            AdModel = new AdModel();
            RecordingModel = new PlayerRecordingModel();
            TimeModel = new PlayerTimeModel();
            TimeshiftModel = new PlayerTimeshiftModel();
            AudioSettings = new TrackSettingsModel();
            QualitySettings = new TrackSettingsModel();
            SubtitleSettings = new TrackSettingsModel();
        }

        public AdModel AdModel
        {
            get => adModel;
            set
            {
                // Uses the static object.Equals, which treats two nulls as equal and otherwise
                // defers to the type's Equals; for a type without its own override this is a
                // reference comparison, so assigning a new instance always notifies.
                if (Equals(adModel, value))
                {
                    return;
                }

                adModel = value;
                OnPropertyChanged(nameof(AdModel));
            }
        }

        public IPlayAssetModel AssetDetails
        {
            get => assetDetails;
            set
            {
                if (Equals(assetDetails, value))
                {
                    return;
                }

                assetDetails = value;
                // Raised before AssetDetails because IsAgeRatingIconVisible is computed from it;
                // the field is already updated, so a handler that reads the computed value sees
                // the new asset.
                OnPropertyChanged(nameof(IsAgeRatingIconVisible));
                OnPropertyChanged(nameof(AssetDetails));
            }
        }

        public TrackSettingsModel AudioSettings
        {
            get => audioSettings;
            set
            {
                if (Equals(audioSettings, value))
                {
                    return;
                }

                audioSettings = value;
                OnPropertyChanged(nameof(AudioSettings));
            }
        }

        [CanBeNull]
        public string AssetAvailableAsCatchup
        {
            get => assetAvailableAsCatchup;
            set
            {
                // The static string.Equals is an ordinal comparison that accepts null on either
                // side, so null and an empty string count as different and switching between them
                // raises the event.
                if (string.Equals(assetAvailableAsCatchup, value))
                {
                    return;
                }

                assetAvailableAsCatchup = value;
                OnPropertyChanged(nameof(AssetAvailableAsCatchup));
            }
        }

        public bool CanWatchAsset
        {
            get => canWatchAsset;
            set
            {
                if (canWatchAsset == value)
                {
                    return;
                }

                canWatchAsset = value;
                OnPropertyChanged(nameof(CanWatchAsset));
            }
        }

        public bool CaptionVisibility
        {
            get => captionVisibility;
            set
            {
                if (captionVisibility == value)
                {
                    return;
                }

                captionVisibility = value;
                OnPropertyChanged(nameof(CaptionVisibility));
            }
        }

        public bool ControlsVisibility
        {
            get => controlsVisibility;
            set
            {
                if (controlsVisibility == value)
                {
                    return;
                }

                controlsVisibility = value;
                // ControlsVisibility is an input of PlaybackControlsVisibility, so both names are
                // raised; the same pairing appears in the IsPlaylistModeEnabled, TimeshiftModel
                // and VideoType setters.
                OnPropertyChanged(nameof(PlaybackControlsVisibility));
                OnPropertyChanged(nameof(ControlsVisibility));
            }
        }

        /// <summary>
        /// Null-conditional access yields a nullable AssetType, and comparing that with Vod gives
        /// false when AssetDetails is null. Example: no asset gives false, an asset whose AssetType
        /// is Vod gives true, any other type gives false. Only the AssetDetails setter announces a
        /// change of this value.
        /// </summary>
        public bool IsAgeRatingIconVisible => AssetDetails?.AssetType == AssetType.Vod;

        public bool IsAirPlayIconVisible
        {
            get => isAirPlayIconVisible;
            set
            {
                if (isAirPlayIconVisible == value)
                {
                    return;
                }

                isAirPlayIconVisible = value;
                OnPropertyChanged(nameof(IsAirPlayIconVisible));
            }
        }

        public bool IsAudioOptionVisible
        {
            get => isAudioOptionVisible;
            set
            {
                if (isAudioOptionVisible == value)
                {
                    return;
                }

                isAudioOptionVisible = value;
                OnPropertyChanged(nameof(IsAudioOptionVisible));
            }
        }

        public bool IsBeginBufferingEnded
        {
            get => isBeginBufferingEnded;
            set
            {
                if (isBeginBufferingEnded == value)
                {
                    return;
                }

                isBeginBufferingEnded = value;
                OnPropertyChanged(nameof(IsBeginBufferingEnded));
            }
        }

        public bool IsBuffering
        {
            get => isBuffering;
            set
            {
                if (isBuffering == value)
                {
                    return;
                }

                isBuffering = value;
                OnPropertyChanged(nameof(IsBuffering));
            }
        }

        public bool IsCatchupAvailablePopupVisible
        {
            get => isCatchupAvailablePopupVisible;
            set
            {
                if (isCatchupAvailablePopupVisible == value)
                {
                    return;
                }

                isCatchupAvailablePopupVisible = value;
                OnPropertyChanged(nameof(IsCatchupAvailablePopupVisible));
            }
        }

        public bool IsMessageVisible
        {
            get => isMessageVisible;
            set
            {
                if (isMessageVisible == value)
                {
                    return;
                }

                isMessageVisible = value;
                OnPropertyChanged(nameof(IsMessageVisible));
            }
        }

        public bool IsNextAssetPopupVisible
        {
            get => isNextAssetPopupVisible;
            set
            {
                if (isNextAssetPopupVisible == value)
                {
                    return;
                }

                isNextAssetPopupVisible = value;
                OnPropertyChanged(nameof(IsNextAssetPopupVisible));
            }
        }

        public bool IsOnTextVisible
        {
            get => isOnTextVisible;
            set
            {
                if (isOnTextVisible == value)
                {
                    return;
                }

                isOnTextVisible = value;
                OnPropertyChanged(nameof(IsOnTextVisible));
            }
        }

        public bool IsOptionsIconVisible
        {
            get => isOptionsIconVisible;
            set
            {
                if (isOptionsIconVisible == value)
                {
                    return;
                }

                isOptionsIconVisible = value;
                OnPropertyChanged(nameof(IsOptionsIconVisible));
            }
        }

        public bool IsPlayButtonPressed
        {
            get => isPlayButtonPressed;
            set
            {
                if (isPlayButtonPressed == value)
                {
                    return;
                }

                isPlayButtonPressed = value;
                OnPropertyChanged(nameof(IsPlayButtonPressed));
            }
        }

        public bool IsPlaylistModeEnabled
        {
            get => isPlaylistModeEnabled;
            set
            {
                if (isPlaylistModeEnabled == value)
                {
                    return;
                }

                isPlaylistModeEnabled = value;
                // Turning playlist mode on forces PlaybackControlsVisibility to false, whatever
                // the other inputs are.
                OnPropertyChanged(nameof(PlaybackControlsVisibility));
                OnPropertyChanged(nameof(IsPlaylistModeEnabled));
            }
        }

        public bool IsQualityOptionVisible
        {
            get => isQualityOptionVisible;
            set
            {
                if (isQualityOptionVisible == value)
                {
                    return;
                }

                isQualityOptionVisible = value;
                OnPropertyChanged(nameof(IsQualityOptionVisible));
            }
        }

        public bool IsSubtitlesOptionVisible
        {
            get => isSubtitlesOptionVisible;
            set
            {
                if (isSubtitlesOptionVisible == value)
                {
                    return;
                }

                isSubtitlesOptionVisible = value;
                OnPropertyChanged(nameof(IsSubtitlesOptionVisible));
            }
        }

        [CanBeNull]
        public string MessageCodename
        {
            get => messageCodename;
            set
            {
                if (string.Equals(messageCodename, value))
                {
                    return;
                }

                messageCodename = value;
                OnPropertyChanged(nameof(MessageCodename));
            }
        }

        /// <summary>
        /// Setting null over a stored value notifies; setting null while it is already null does
        /// not.
        /// </summary>
        [CanBeNull]
        public NextAssetModel NextAssetData
        {
            get => nextAssetData;
            set
            {
                if (Equals(nextAssetData, value))
                {
                    return;
                }

                nextAssetData = value;
                OnPropertyChanged(nameof(NextAssetData));
            }
        }

        /// <summary>
        /// True only when controls are shown, playlist mode is off, and the video is either not
        /// live or is live with timeshift enabled. Example: ControlsVisibility true,
        /// IsPlaylistModeEnabled false, VideoType Live and IsTimeshiftEnabled false gives false,
        /// and turning IsTimeshiftEnabled on gives true. A null TimeshiftModel counts as timeshift
        /// disabled through the ?? false fallback.
        /// </summary>
        public bool PlaybackControlsVisibility =>
            ControlsVisibility && !IsPlaylistModeEnabled && (VideoType != VideoType.Live
                                                             || (TimeshiftModel?.IsTimeshiftEnabled ?? false));

        public TrackSettingsModel QualitySettings
        {
            get => qualitySettings;
            set
            {
                if (Equals(qualitySettings, value))
                {
                    return;
                }

                qualitySettings = value;
                OnPropertyChanged(nameof(QualitySettings));
            }
        }

        /// <summary>
        /// Replacing this child raises only RecordingModel; changes inside it, such as
        /// RecordButtonVisibility, are raised by the child itself.
        /// </summary>
        public PlayerRecordingModel RecordingModel
        {
            get => recordingModel;
            set
            {
                if (Equals(recordingModel, value))
                {
                    return;
                }

                recordingModel = value;
                OnPropertyChanged(nameof(RecordingModel));
            }
        }

        public TrackSettingsModel SubtitleSettings
        {
            get => subtitleSettings;
            set
            {
                if (Equals(subtitleSettings, value))
                {
                    return;
                }

                subtitleSettings = value;
                OnPropertyChanged(nameof(SubtitleSettings));
            }
        }

        public PlayerTimeModel TimeModel
        {
            get => timeModel;
            set
            {
                if (Equals(timeModel, value))
                {
                    return;
                }

                timeModel = value;
                OnPropertyChanged(nameof(TimeModel));
            }
        }

        public PlayerTimeshiftModel TimeshiftModel
        {
            get => timeshiftModel;
            set
            {
                if (Equals(timeshiftModel, value))
                {
                    return;
                }

                timeshiftModel = value;
                // PlaybackControlsVisibility is raised here only when the whole TimeshiftModel
                // instance is replaced. Nothing in this class listens for changes inside the
                // current instance, so a change of its IsTimeshiftEnabled does not raise
                // PlaybackControlsVisibility on this model.
                OnPropertyChanged(nameof(PlaybackControlsVisibility));
                OnPropertyChanged(nameof(TimeshiftModel));
            }
        }

        public VideoType VideoType
        {
            get => videoType;
            set
            {
                // Enum values compare by their underlying number. Changing VideoType to or from
                // Live can flip PlaybackControlsVisibility, which is why that name is raised as
                // well.
                if (videoType == value)
                {
                    return;
                }

                videoType = value;
                OnPropertyChanged(nameof(PlaybackControlsVisibility));
                OnPropertyChanged(nameof(VideoType));
            }
        }
    }
}
