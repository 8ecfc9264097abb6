/*
 * Shows or hides a message overlay on the player and mutes or unmutes it to match. The controller
 * is resolved lazily from playerManagerService only while PlayerScopeIsLife is true. Once found it
 * is cached and reused even if the scope later ends. Showing needs an active player; hiding only
 * needs a controller.
 */
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Sdk.Portable.Sentry.Data;
using Belberel.Sdk.Abstractions.Controllers;
using System;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class BlockedAuditionOnPlayerManager : IBlockedAuditionOnPlayerManager
    {
        private readonly IPlayerManagerService playerManagerService;

        public BlockedAuditionOnPlayerManager(IPlayerManagerService playerManagerService)
        {
            this.playerManagerService = playerManagerService;
        }

        private IPlayerController playerController;

        private IPlayerController PlayerController
        {
            get
            {
                if (this.playerController == null && this.playerManagerService.PlayerScopeIsLife)
                {
                    try
                    {
                        this.playerController = this.playerManagerService.Resolve<IPlayerController>();
                    }
                    catch (Exception ex)
                    {
                        // A failed resolution is reported as a warning and treated as having no
                        // player; the next access tries again.
                        ex.SendToSentry(ErrorLevel.Warning);

                        return null;
                    }
                }

                return this.playerController;
            }
        }

        public void HideMessageOnPlayer()
        {
            if (this.PlayerController == null)
            {
                return;
            }

            this.PlayerController.Model.IsMessageVisible = false;
            this.PlayerController.Model.MessageCodename = string.Empty;
            // Unmutes whenever a controller exists, even if no message was shown.
            this.PlayerController.Unmute();
        }

        public void ShowMessageOnPlayer(string messageCodename)
        {
            if (this.PlayerController == null || !this.PlayerController.GetIsActive())
            {
                return;
            }

            this.PlayerController.Model.IsMessageVisible = true;
            this.PlayerController.Model.MessageCodename = messageCodename;
            this.PlayerController.Mute();
        }
    }
}
