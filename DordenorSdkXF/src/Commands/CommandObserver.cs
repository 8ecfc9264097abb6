/*
 * Observer that disposes the given lifetime scope when the observed sequence completes, ignoring
 * values and errors; subscribed to a command's Completed, it ends the scope once that command's
 * execution finishes.
 */
using System;
using Autofac;

namespace Dordenor.Sdk.XF.Commands
{
    public class CommandObserver : IObserver<bool>
    {
        private ILifetimeScope scope;

        public CommandObserver(ILifetimeScope scope)
        {
            this.scope = scope;
        }

        public void OnCompleted()
        {
            scope.Dispose();
        }

        public void OnError(Exception error)
        {
        }

        public void OnNext(bool value)
        {
        }
    }
}
