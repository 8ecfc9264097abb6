/*
 * Screen control for the player: orientation locks, full-screen and system-bar visibility,
 * keep-screen-on, and notification of orientation changes.
 */
using System;
using Dordenor.Sdk.Abstractions.Helpers;
using Dordenor.Sdk.Abstractions.Tiles;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IScreenService
    {
        event EventHandler<PageOrientationEventArgs> OnOrientationChanged;

        bool IsAutoRotationEnabled { get; }

        void EnterFullscreenMode();

        PageOrientation GetOrientation();

        void KeepScreenOn(bool keepScreenOn);

        void RevertDefaultUiVisibility();

        void SetOrientationPortrait();

        void SetOrientationSensor();

        void SetOrientationSensorLandscape();
    }
}
