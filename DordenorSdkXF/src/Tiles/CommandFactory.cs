/*
 * Turns a tile's command name into the ICommand registered under that name, resolving it from a
 * fresh child scope of the injected scope.
 */
using System.Windows.Input;

using Autofac;

using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Sdk.XF.Commands;

namespace Dordenor.Sdk.XF.Tiles
{
    /// <summary>
    /// Initializes new commands which allow direct navigation between all 
    /// registered application pages.
    /// </summary>
    public class CommandFactory : ICommandFactory
    {
        private readonly ILifetimeScope scope;

        public CommandFactory(ILifetimeScope scope)
        {
            this.scope = scope;
        }

        public ICommand GetCommand(string name)
        {
            var currentScope = scope.BeginLifetimeScope();
            object tileCommand;

            // Because TryResolveNamed is used, an unregistered name yields null rather than an
            // exception.
            if (currentScope.TryResolveNamed(name, typeof(ICommand), out tileCommand))
            {
                // A command that reports completion gets a CommandObserver holding the new scope,
                // subscribed to its Completed stream.
                if (tileCommand is IObservableCommand observableCommand)
                {
                    observableCommand.Completed.Subscribe(
                        new CommandObserver(currentScope));
                }

                return tileCommand as ICommand;
            }

            currentScope.Dispose();
            return null;
        }
    }
}
