// Stand-in for the backend's Dordenor.Go.Messages contracts: the channel and programme tiles the Go backend returns.
namespace Dordenor.Go.Messages
{
    public class DordenorGoChannelTile : Dordenor.Video.Epg.Messages.EpgChannelTile
    {
    }

    public class DordenorGoProgramTile : Dordenor.Video.Epg.Messages.EpgProgramTile
    {
    }
}
