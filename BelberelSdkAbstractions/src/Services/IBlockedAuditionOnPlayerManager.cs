/*
 * Shows a message on the player by codename, or hides it.
 */
namespace Belberel.Sdk.Abstractions.Services
{
    public interface IBlockedAuditionOnPlayerManager
    {
        void ShowMessageOnPlayer(string messageCodename);
        void HideMessageOnPlayer();
    }
}
