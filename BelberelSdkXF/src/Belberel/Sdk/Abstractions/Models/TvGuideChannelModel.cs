/*
 * Holds one channel's display and access state for a TV guide as a model that raises change
 * notifications. Every setter returns early when the new value equals the stored one; otherwise it
 * stores the value and raises OnPropertyChanged for that property. BoxOpacity and
 * GoToChannelParameter have no backing field and are computed on each read. For that reason the
 * setters of their inputs (IsSelected, ChannelCodename and HideInEpg) also raise change for them,
 * so bindings re-read the derived values.
 */
using Belberel.Sdk.Portable.Data;
using System.Collections.Generic;
using Dordenor.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Models
{
    public class TvGuideChannelModel: BaseModel, IBaseChannelData
    {
        #region Private Fields

        /// <summary>
        /// Backing fields, written in this class only through their property setters, so no
        /// assignment skips the change notification.
        /// </summary>
        private int channelId;
        private string channelCodename;
        private string channelName;
        private bool isChannelPublished;
        private string channelIcon;
        private bool isChannelIconVisible;
        private bool isAllowedInRegion;
        private bool isRegionLimited;
        private int originEntityId;
        private bool hasPlayableStream;
        private bool isFavourite;
        private bool hideInEpg;
        private bool isSelected;
        /// <summary>
        /// Held by reference, and the setter compares references, so changing this list in place
        /// raises no notification.
        /// </summary>
        private List<string> productCodenames;

        #endregion

        #region Public Properties

        public int ChannelId
        {
            get => channelId;
            set
            {
                // The equality guard keeps bindings from receiving notifications for assignments
                // that change nothing.
                if (channelId== value)
                {
                    return;
                }
                channelId = value;
                OnPropertyChanged(nameof(ChannelId));
            }
        }

        public string ChannelCodename
        {
            get => channelCodename;
            set
            {
                // Static string.Equals is ordinal and case-sensitive and treats two nulls as
                // equal, so assigning null over null raises no notification.
                if (string.Equals(channelCodename, value))
                {
                    return;
                }
                
                channelCodename = value;
                // GoToChannelParameter is built from ChannelCodename, so bindings to it are told
                // to read it again as well.
                OnPropertyChanged(nameof(GoToChannelParameter));
                OnPropertyChanged(nameof(ChannelCodename));
            }
        }

        public string ChannelName
        {
            get => channelName;
            set
            {
                if (string.Equals(channelName, value))
                {
                    return;
                }

                channelName = value;
                OnPropertyChanged(nameof(ChannelName));
            }
        }

        public bool IsChannelPublished
        {
            get => isChannelPublished;
            set
            {
                if (isChannelPublished == value)
                {
                    return;
                }

                isChannelPublished = value;
                OnPropertyChanged(nameof(IsChannelPublished));
            }
        }

        public string ChannelIcon
        {
            get => channelIcon;
            set
            {
                if (string.Equals(channelIcon,value))
                {
                    return;
                }

                channelIcon = value;
                OnPropertyChanged(nameof(ChannelIcon));
            }
        }

        public bool IsChannelIconVisible
        {
            get => isChannelIconVisible;
            set
            {
                if (isChannelIconVisible == value)
                {
                    return;
                }

                isChannelIconVisible = value;
                OnPropertyChanged(nameof(IsChannelIconVisible));
            }
        }

        public bool IsAllowedInRegion
        {
            get => isAllowedInRegion;
            set
            {
                if (isAllowedInRegion == value)
                {
                    return;
                }

                isAllowedInRegion = value;
                OnPropertyChanged(nameof(IsAllowedInRegion));
            }
        }

        public bool IsRegionLimited
        {
            get => isRegionLimited;
            set
            {
                if (isRegionLimited == value)
                {
                    return;
                }

                isRegionLimited = value;
                OnPropertyChanged(nameof(IsRegionLimited));
            }
        }

        public int OriginEntityId
        {
            get => originEntityId;
            set
            {
                if (originEntityId == value)
                {
                    return;
                }

                originEntityId = value;
                OnPropertyChanged(nameof(OriginEntityId));
            }
        }

        public bool HasPlayableStream
        {
            get => hasPlayableStream;
            set
            {
                if (hasPlayableStream == value)
                {
                    return;
                }

                hasPlayableStream = value;
                OnPropertyChanged(nameof(HasPlayableStream));
            }
        }

        public bool IsFavourite
        {
            get => isFavourite;
            set
            {
                if (isFavourite == value)
                {
                    return;
                }

                isFavourite = value;
                OnPropertyChanged(nameof(IsFavourite));
            }
        }

        public bool HideInEpg
        {
            get => hideInEpg;
            set
            {
                if (hideInEpg == value)
                {
                    return;
                }

                hideInEpg = value;
                // HideInEpg is the second input of GoToChannelParameter, so that property is
                // re-announced here too.
                OnPropertyChanged(nameof(GoToChannelParameter));
                OnPropertyChanged(nameof(HideInEpg));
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
                // BoxOpacity depends only on IsSelected, so every selection change must announce
                // it.
                OnPropertyChanged(nameof(BoxOpacity));
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// A selected channel is drawn at full opacity and any other at 0.54; for example,
        /// IsSelected false gives 0.54.
        /// </summary>
        public double BoxOpacity => IsSelected ? 1.0 : 0.54;

        public List<string> ProductCodenames
        {
            get => productCodenames;
            set
            {
                // object.Equals on two List<string> values compares references, so a different
                // list with the same items still replaces the field and notifies.
                if (Equals(productCodenames, value))
                {
                    return;
                }
                productCodenames = value;

                OnPropertyChanged(nameof(ProductCodenames));
            }
        }

        /// <summary>
        /// Creates a new parameter on each read from the current codename and HideInEpg; nothing is
        /// cached.
        /// </summary>
        public GoToChannelParameter GoToChannelParameter => new GoToChannelParameter(ChannelCodename, HideInEpg);

        #endregion
    }
}
