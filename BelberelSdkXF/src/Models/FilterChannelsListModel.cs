/*
 * Holds the grouped channel list shown by the channel filter and a flag for a divider view. The
 * collection starts empty at construction, and each setter notifies only on a real change.
 */
namespace Belberel.Sdk.XF.Models
{
    using Dordenor.Sdk.Abstractions.Data;
    using Dordenor.Sdk.Abstractions.Models;
    using Dordenor.Sdk.Portable.Infrastructure;

    public class FilterChannelsListModel : BaseModel
    {
        /// <summary>
        /// Each group pairs a string key with the channel items listed under it.
        /// </summary>
        private ThreadSafeObservableCollection<Grouping<string, FilterChannelItemModel>> channelsListGrouped;
        private bool isBoxViewDividerVisible;

        public ThreadSafeObservableCollection<Grouping<string, FilterChannelItemModel>> ChannelsListGrouped
        {
            get => this.channelsListGrouped;
            set
            {
                // object.Equals treats two nulls or the same reference as equal, and otherwise
                // defers to the instance's Equals, so assigning the same collection again raises
                // nothing.
                if (Equals(this.channelsListGrouped, value))
                {
                    return;
                }

                this.channelsListGrouped = value;
                this.OnPropertyChanged(PropertyChangeArgs.ChannelsListGrouped);
            }
        }

        public bool IsBoxViewDividerVisible
        {
            get => this.isBoxViewDividerVisible;
            set
            {
                // Notifies only when the flag flips.
                if (this.isBoxViewDividerVisible == value)
                {
                    return;
                }

                this.isBoxViewDividerVisible = value;
                this.OnPropertyChanged(PropertyChangeArgs.IsBoxViewDividerVisible);
            }
        }

        public FilterChannelsListModel()
        {
            // Assigning through the property raises one change notification during construction
            // and ensures the list is never null to begin with.
            this.ChannelsListGrouped = new ThreadSafeObservableCollection<Grouping<string, FilterChannelItemModel>>();
        }
    }
}
