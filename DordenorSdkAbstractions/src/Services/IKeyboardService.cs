/*
 * Reports changes of the on-screen keyboard's height.
 */
using System;
using Dordenor.Sdk.Abstractions.Helpers;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IKeyboardService
    {
        event EventHandler<KeyboardHeightChangedEventArgs> OnKeyboardHeightChanged;
    }
}
