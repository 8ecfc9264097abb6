/*
 * Gives the command registered under a name.
 */
using System.Windows.Input;

namespace Dordenor.Sdk.Abstractions.Tiles
{
    public interface ICommandFactory
    {
        ICommand GetCommand(string name);
    }
}
