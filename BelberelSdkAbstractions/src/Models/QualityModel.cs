/*
 * Describes one selectable video quality: a display name derived from VideoQuality, plus bitrate
 * and index, each raising OnPropertyChanged on change.
 */
using Dordenor.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Models
{
    public class QualityModel : BaseModel
    {
        private int videoQuality;
        private int bitrate;
        private int index;

        public int VideoQuality
        {
            get => videoQuality;
            set
            {
                if (videoQuality == value)
                {
                    return;
                }

                videoQuality = value;
                // DisplayName is computed from VideoQuality, so its change is raised here, before
                // VideoQuality's own.
                OnPropertyChanged(nameof(DisplayName));
                OnPropertyChanged(nameof(VideoQuality));
            }
        }

        /// <summary>
        /// Appends a p to the number: 720 gives "720p", and a model whose VideoQuality was never
        /// set gives "0p".
        /// </summary>
        public string DisplayName => $"{VideoQuality}p";

        public int Bitrate
        {
            get => bitrate;
            set
            {
                if (bitrate == value)
                {
                    return;
                }

                bitrate = value;
                OnPropertyChanged(nameof(Bitrate));
            }
        }

        /// <summary>
        /// Stored as given; nothing here checks its range or uniqueness.
        /// </summary>
        public int Index
        {
            get => index;
            set
            {
                if (index == value)
                {
                    return;
                }

                index = value;
                OnPropertyChanged(nameof(Index));
            }
        }
    }
}
