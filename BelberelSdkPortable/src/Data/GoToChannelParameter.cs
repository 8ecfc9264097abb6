/*
 * Navigation parameter for opening a channel: its codename and whether it is hidden in the EPG.
 */
namespace Belberel.Sdk.Portable.Data
{
    public class GoToChannelParameter
    {
        public GoToChannelParameter(string channelCodename, bool hideInEpg)
        {
            this.ChannelCodename = channelCodename;
            this.HideInEpg = hideInEpg;
        }

        public string ChannelCodename { get; }

        public bool HideInEpg { get; }
    }
}
