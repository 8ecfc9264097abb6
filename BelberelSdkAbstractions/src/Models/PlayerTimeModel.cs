/*
 * Holds the observable timing state of playback: buffered and played progress, duration, start
 * position, and start and end times both as values and as display text. Each setter compares the
 * new value with the stored one and raises OnPropertyChanged for its own name only when they
 * differ. No property is computed from another, so keeping a time value and its description in
 * step is up to the caller that sets them.
 */
using System;
using Dordenor.Sdk.Abstractions.Models;
using JetBrains.Annotations;

namespace Belberel.Sdk.Abstractions.Models
{
    public class PlayerTimeModel : BaseModel
    {
        private double bufferedProgress;
        private TimeSpan? duration;
        private string endTimeDescription;
        private DateTimeOffset? endTimeValue;
        private double progress;
        private TimeSpan? startPositionSpan;
        private string startTimeDescription;
        private DateTimeOffset? startTimeValue;

        public double BufferedProgress
        {
            get => bufferedProgress;
            set
            {
                // Compares doubles with ==, and NaN never equals itself, so assigning NaN while
                // NaN is stored raises the event every time; Progress behaves the same way.
                if (bufferedProgress == value)
                {
                    return;
                }

                bufferedProgress = value;
                OnPropertyChanged(nameof(BufferedProgress));
            }
        }

        public TimeSpan? Duration
        {
            get => duration;
            set
            {
                // object.Equals on boxed nullable TimeSpans treats two nulls as equal and compares
                // non-null values by ticks, so a move from null to TimeSpan.Zero counts as a
                // change.
                if (Equals(duration, value))
                {
                    return;
                }

                duration = value;
                OnPropertyChanged(nameof(Duration));
            }
        }

        [CanBeNull]
        public string EndTimeDescription
        {
            get => endTimeDescription;
            set
            {
                if (string.Equals(endTimeDescription, value))
                {
                    return;
                }

                endTimeDescription = value;
                OnPropertyChanged(nameof(EndTimeDescription));
            }
        }

        public DateTimeOffset? EndTimeValue
        {
            get => endTimeValue;
            set
            {
                // DateTimeOffset equality compares the instant and ignores the offset: 12:00 at
                // +00:00 and 14:00 at +02:00 are equal, so the second assignment is skipped and
                // the stored value keeps its first offset.
                if (Equals(endTimeValue, value))
                {
                    return;
                }

                endTimeValue = value;
                OnPropertyChanged(nameof(EndTimeValue));
            }
        }

        public double Progress
        {
            get => progress;
            set
            {
                if (progress == value)
                {
                    return;
                }

                progress = value;
                OnPropertyChanged(nameof(Progress));
            }
        }

        /// <summary>
        /// Nullable like Duration, so null and TimeSpan.Zero are distinct stored values.
        /// </summary>
        public TimeSpan? StartPositionSpan
        {
            get => startPositionSpan;
            set
            {
                if (Equals(startPositionSpan, value))
                {
                    return;
                }

                startPositionSpan = value;
                OnPropertyChanged(nameof(StartPositionSpan));
            }
        }

        [CanBeNull]
        public string StartTimeDescription
        {
            get => startTimeDescription;
            set
            {
                if (string.Equals(startTimeDescription, value))
                {
                    return;
                }

                startTimeDescription = value;
                OnPropertyChanged(nameof(StartTimeDescription));
            }
        }

        public DateTimeOffset? StartTimeValue
        {
            get => startTimeValue;
            set
            {
                if (Equals(startTimeValue, value))
                {
                    return;
                }

                startTimeValue = value;
                OnPropertyChanged(nameof(StartTimeValue));
            }
        }
    }
}
