/*
 * An element told by its platform side when scrolling starts, moves and stops.
 */
using System;

namespace Dordenor.Sdk.XF.DordenorGridViewControl
{
    public interface IScrollAwareElement
    {
        event EventHandler OnStartScroll;

        event EventHandler OnStopScroll;

        event EventHandler<ControlScrollEventArgs> OnScroll;

        void RaiseOnScroll(float delta, float currentY);

        void RaiseOnStartScroll();

        void RaiseOnStopScroll();
    }
}
