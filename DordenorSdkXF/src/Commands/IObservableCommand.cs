/*
 * A command that reports when its execution has finished.
 */
using System;

namespace Dordenor.Sdk.XF.Commands
{
    public interface IObservableCommand
    {
        IObservable<bool> Completed { get; }
    }
}
