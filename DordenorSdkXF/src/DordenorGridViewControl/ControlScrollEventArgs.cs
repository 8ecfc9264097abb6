/*
 * One scroll step: how far it moved and where it now stands.
 */
using System;

namespace Dordenor.Sdk.XF.DordenorGridViewControl
{
    public class ControlScrollEventArgs : EventArgs
    {
        public ControlScrollEventArgs(float delta, float currentY)
        {
            Delta = delta;
            CurrentY = currentY;
        }

        public float Delta { get; }

        public float CurrentY { get; }
    }
}
