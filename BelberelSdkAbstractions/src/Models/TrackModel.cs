/*
 * Describes one selectable media track for the player: its position, selection state, name, URL,
 * track type and optional subtype, with LanguageTrackModel adding a language code. Each setter
 * returns early on an equal value and otherwise stores it and raises OnPropertyChanged with its
 * own name. IsSelected is kept per track; nothing here clears the flag on other tracks when one is
 * selected.
 */
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;
using JetBrains.Annotations;

namespace Belberel.Sdk.Abstractions.Models
{
    public class TrackModel : BaseModel
    {
        private int index;
        private bool isSelected;
        private string name;
        private string url;
        private TrackType trackType;
        /// <summary>
        /// Nullable, so a track can have no subtype at all; it starts as null.
        /// </summary>
        private MediaTrackSubtype? subType;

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

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value)
                {
                    return;
                }

                isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        [CanBeNull]
        public string Name
        {
            get => name;
            set
            {
                if (string.Equals(name, value))
                {
                    return;
                }

                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        [CanBeNull]
        public string Url
        {
            get => url;
            set
            {
                if (string.Equals(url, value))
                {
                    return;
                }

                url = value;
                OnPropertyChanged(nameof(Url));
            }
        }

        public TrackType TrackType
        {
            get => trackType;
            set
            {
                if (trackType == value)
                {
                    return;
                }

                trackType = value;
                OnPropertyChanged(nameof(TrackType));
            }
        }

        public MediaTrackSubtype? SubType
        {
            get => subType;
            set
            {
                // Lifted == on the nullable enum: two nulls are equal, and null against any
                // subtype counts as a change.
                if (subType == value)
                {
                    return;
                }

                subType = value;
                OnPropertyChanged(nameof(SubType));
            }
        }
    }

    /// <summary>
    /// Adds a language code to a track; the inherited setters and notifications work unchanged.
    /// </summary>
    public class LanguageTrackModel : TrackModel
    {
        private string languageCode;

        [CanBeNull]
        public string LanguageCode
        {
            get => languageCode;
            set
            {
                // Ordinal comparison, so codes that differ only in letter case count as a change
                // and raise the event.
                if (string.Equals(languageCode, value))
                {
                    return;
                }

                languageCode = value;
                OnPropertyChanged(nameof(LanguageCode));
            }
        }
    }
}
