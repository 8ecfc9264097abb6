/*
 * Holds one channel entry for the channel filter: a codename, a name and a short name. Each setter
 * raises a change notification only when the value actually changes.
 */
namespace Belberel.Sdk.XF.Models
{
    using Dordenor.Sdk.Abstractions.Models;

    public class FilterChannelItemModel : BaseTileModel
    {
        private string channelCodename;
        private string name;
        private string shortName;

        public string ChannelCodename
        {
            get => this.channelCodename;
            set
            {
                // string.Equals is ordinal and treats two nulls as equal, so setting the same text
                // or null twice raises no notification.
                if (string.Equals(this.channelCodename, value))
                {
                    return;
                }

                this.channelCodename = value;
                // Notifies with the matching PropertyChangeArgs entry, so bindings watching this
                // property refresh.
                this.OnPropertyChanged(PropertyChangeArgs.ChannelCodename);
            }
        }
        public string Name
        {
            get => this.name;
            set
            {
                if (string.Equals(this.name, value))
                {
                    return;
                }

                this.name = value;
                // Raised only after the field is updated, so listeners read the new value.
                this.OnPropertyChanged(PropertyChangeArgs.Name);
            }
        }

        public string ShortName
        {
            get => this.shortName;
            set
            {
                if (string.Equals(this.shortName, value))
                {
                    return;
                }

                this.shortName = value;
                // An unchanged short name returns early and sends no notification.
                this.OnPropertyChanged(PropertyChangeArgs.ShortName);
            }
        }
    }
}
