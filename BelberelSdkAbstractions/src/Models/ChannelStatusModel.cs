/*
 * Gathers a channel's playback and access flags and its recording rights into one bindable object.
 * Each setter skips unchanged values and otherwise calls OnPropertyChanged with its own name. The
 * flags are independent: no setter updates or notifies another property, and no combined decision
 * about whether the channel may play is made here.
 */
using Dordenor.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Models
{
    public class ChannelStatusModel : BaseModel
    {
        private bool _hasPlayableStream;
        public bool HasPlayableStream
        {
            get { return _hasPlayableStream; }
            set
            {
                if (_hasPlayableStream == value)
                {
                    return;
                }

                _hasPlayableStream = value;
                OnPropertyChanged(nameof(HasPlayableStream));
            }
        }

        private bool _isRegionLimited;
        public bool IsRegionLimited
        {
            get { return _isRegionLimited; }
            set
            {
                if (_isRegionLimited == value)
                {
                    return;
                }

                _isRegionLimited = value;
                OnPropertyChanged(nameof(IsRegionLimited));
            }
        }

        private bool _isAllowedInRegion;
        public bool IsAllowedInRegion
        {
            get { return _isAllowedInRegion; }
            set
            {
                if (_isAllowedInRegion == value)
                {
                    return;
                }

                _isAllowedInRegion = value;
                OnPropertyChanged(nameof(IsAllowedInRegion));
            }
        }

        private bool _isAllowedInPackage;
        public bool IsAllowedInPackage
        {
            get { return _isAllowedInPackage; }
            set
            {
                if (_isAllowedInPackage == value)
                {
                    return;
                }

                _isAllowedInPackage = value;
                OnPropertyChanged(nameof(IsAllowedInPackage));
            }
        }

        private RecordingRights _recordingRights;
        public RecordingRights RecordingRights
        {
            get { return _recordingRights; }
            set
            {
                // The static object.Equals treats two nulls as equal and otherwise defers to the
                // value's own Equals. An instance it deems equal is not stored and raises nothing.
                if (Equals(_recordingRights, value))
                {
                    return;
                }

                _recordingRights = value;
                OnPropertyChanged(nameof(RecordingRights));
            }
        }

        public ChannelStatusModel()
        {
            // Goes through the setter so the model starts with a fresh RecordingRights rather than
            // the field's default.
            RecordingRights = new RecordingRights();
        }
    }
}
