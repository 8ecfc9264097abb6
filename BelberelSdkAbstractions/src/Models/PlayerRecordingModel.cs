/*
 * Carries the observable state of the player's record button: per-platform icon names, a
 * description text, visibility, and whether recording is available at all. Each setter skips an
 * equal value and otherwise stores it and raises OnPropertyChanged; no property depends on
 * another, so each raises only its own name.
 */
using Dordenor.Sdk.Abstractions.Models;
using JetBrains.Annotations;

namespace Belberel.Sdk.Abstractions.Models
{
    public class PlayerRecordingModel : BaseModel
    {
        private string androidRecordButtonIcon;
        private string iosRecordButtonIcon;
        /// <summary>
        /// Starts true, so recording counts as available until something sets it false; the field
        /// initializer raises no change event.
        /// </summary>
        private bool isRecordingAvailable = true;
        private string recordButtonDescription;
        private bool recordButtonVisibility;
        
        /// <summary>
        /// Android and iOS icons are stored separately, and nothing here chooses between them by
        /// platform.
        /// </summary>
        [CanBeNull]
        public string AndroidRecordButtonIcon
        {
            get => androidRecordButtonIcon;
            set
            {
                if (string.Equals(androidRecordButtonIcon, value))
                {
                    return;
                }

                androidRecordButtonIcon = value;
                OnPropertyChanged(nameof(AndroidRecordButtonIcon));
            }
        }

        [CanBeNull]
        public string IosRecordButtonIcon
        {
            get => iosRecordButtonIcon;
            set
            {
                if (string.Equals(iosRecordButtonIcon, value))
                {
                    return;
                }

                iosRecordButtonIcon = value;
                OnPropertyChanged(nameof(IosRecordButtonIcon));
            }
        }

        public bool IsRecordingAvailable
        {
            get => isRecordingAvailable;
            set
            {
                if (isRecordingAvailable == value)
                {
                    return;
                }

                isRecordingAvailable = value;
                OnPropertyChanged(nameof(IsRecordingAvailable));
            }
        }

        /// <summary>
        /// Unlike the other strings here it has no CanBeNull mark, yet the setter accepts and
        /// compares null in the same way through string.Equals.
        /// </summary>
        public string RecordButtonDescription
        {
            get => recordButtonDescription;
            set
            {
                if (string.Equals(recordButtonDescription, value))
                {
                    return;
                }
                
                recordButtonDescription = value;
                OnPropertyChanged(nameof(RecordButtonDescription));
            }
        }

        public bool RecordButtonVisibility
        {
            get => recordButtonVisibility;
            set
            {
                if (recordButtonVisibility == value)
                {
                    return;
                }

                recordButtonVisibility = value;
                OnPropertyChanged(nameof(RecordButtonVisibility));
            }
        }
    }
}
