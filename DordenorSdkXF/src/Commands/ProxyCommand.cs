/*
 * Command that defers to another command looked up by name from ICommandFactory on every Execute,
 * so the target is resolved only when it is needed. It reports itself as always executable and
 * never raises CanExecuteChanged. The target's own CanExecute is checked at execution time, and a
 * missing target or a refusal simply does nothing.
 */
using System;
using System.Windows.Input;
using Dordenor.Sdk.Abstractions.Tiles;

namespace Dordenor.Sdk.XF.Commands
{
    public class ProxyCommand : ICommand
    {
        private readonly ICommandFactory commandFactory;
        private readonly string commandName;

        public event EventHandler CanExecuteChanged;

        public ProxyCommand(ICommandFactory commandFactory, string commandName)
        {
            this.commandFactory = commandFactory;
            this.commandName = commandName;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var command = commandFactory.GetCommand(commandName);
            if (command == null)
            {
                return;
            }

            if (!command.CanExecute(parameter))
            {
                return;
            }

            command.Execute(parameter);
        }
    }
}
