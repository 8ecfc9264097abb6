/*
 * Holds the observable state of timeshifted playback: whether timeshift is enabled and active, the
 * allowed shift window in seconds, which seek directions are allowed, whether the slider ignores
 * input, and the seek button descriptions. Every setter skips an equal value and otherwise stores
 * it and raises OnPropertyChanged with its own name only. PlayerModel.PlaybackControlsVisibility
 * reads IsTimeshiftEnabled, but PlayerModel raises that computed value only when the whole
 * instance is replaced, not when this flag changes.
 */
using Dordenor.Sdk.Abstractions.Models;
using JetBrains.Annotations;

namespace Belberel.Sdk.Abstractions.Models
{
    public class PlayerTimeshiftModel : BaseModel
    {
        /// <summary>
        /// The lifted == operator treats two nulls as equal and null against any number as unequal,
        /// so a move from null to 0 raises the event.
        /// </summary>
        private int? allowedTimeShiftSeconds;
        private bool canSeek;
        private bool canSeekBackward;
        private bool canSeekForward;
        private bool isInTimeShiftMode;
        private bool isSliderInputTransparent;
        private bool isTimeshiftEnabled;
        private string seekBackwardButtonDescription;
        private string seekForwardButtonDescription;

        public int? AllowedTimeShiftSeconds
        {
            get => allowedTimeShiftSeconds;
            set
            {
                if (allowedTimeShiftSeconds == value)
                {
                    return;
                }

                allowedTimeShiftSeconds = value;
                OnPropertyChanged(nameof(AllowedTimeShiftSeconds));
            }
        }

        /// <summary>
        /// CanSeek, CanSeekBackward and CanSeekForward are stored independently; setting CanSeek to
        /// false neither changes the direction flags nor raises their events.
        /// </summary>
        public bool CanSeek
        {
            get => canSeek;
            set
            {
                if (canSeek == value)
                {
                    return;
                }

                canSeek = value;
                OnPropertyChanged(nameof(CanSeek));
            }
        }

        public bool CanSeekBackward
        {
            get => canSeekBackward;
            set
            {
                if (canSeekBackward == value)
                {
                    return;
                }

                canSeekBackward = value;
                OnPropertyChanged(nameof(CanSeekBackward));
            }
        }

        public bool CanSeekForward
        {
            get => canSeekForward;
            set
            {
                if (canSeekForward == value)
                {
                    return;
                }

                canSeekForward = value;
                OnPropertyChanged(nameof(CanSeekForward));
            }
        }

        /// <summary>
        /// Separate from IsTimeshiftEnabled, with no link between the two in this class; only
        /// IsTimeshiftEnabled feeds PlayerModel's playback controls check.
        /// </summary>
        public bool IsInTimeShiftMode
        {
            get => isInTimeShiftMode;
            set
            {
                if (isInTimeShiftMode == value)
                {
                    return;
                }

                isInTimeShiftMode = value;
                OnPropertyChanged(nameof(IsInTimeShiftMode));
            }
        }

        public bool IsSliderInputTransparent
        {
            get => isSliderInputTransparent;
            set
            {
                if (isSliderInputTransparent == value)
                {
                    return;
                }

                isSliderInputTransparent = value;
                OnPropertyChanged(nameof(IsSliderInputTransparent));
            }
        }

        /// <summary>
        /// Starts false, so PlayerModel.PlaybackControlsVisibility stays false for a live video
        /// until this is set true on the instance PlayerModel holds.
        /// </summary>
        public bool IsTimeshiftEnabled
        {
            get => isTimeshiftEnabled;
            set
            {
                if (isTimeshiftEnabled == value)
                {
                    return;
                }

                isTimeshiftEnabled = value;
                OnPropertyChanged(nameof(IsTimeshiftEnabled));
            }
        }

        [CanBeNull]
        public string SeekBackwardButtonDescription
        {
            get => seekBackwardButtonDescription;
            set
            {
                if (string.Equals(seekBackwardButtonDescription, value))
                {
                    return;
                }

                seekBackwardButtonDescription = value;
                OnPropertyChanged(nameof(SeekBackwardButtonDescription));
            }
        }

        [CanBeNull]
        public string SeekForwardButtonDescription
        {
            get => seekForwardButtonDescription;
            set
            {
                if (string.Equals(seekForwardButtonDescription, value))
                {
                    return;
                }

                seekForwardButtonDescription = value;
                OnPropertyChanged(nameof(SeekForwardButtonDescription));
            }
        }
    }
}
