/*
 * The new height of the on-screen keyboard.
 */
using System;

namespace Dordenor.Sdk.Abstractions.Helpers
{
    public class KeyboardHeightChangedEventArgs : EventArgs
    {
        public KeyboardHeightChangedEventArgs(double keyboardHeight)
        {
            this.KeyboardHeight = keyboardHeight;
        }

        public double KeyboardHeight { get; }
    }
}
