/*
 * Gives a command that looks up the command registered under a name only when it runs.
 */
using System.Windows.Input;

namespace Dordenor.Sdk.Abstractions.Tiles
{
    public interface IProxyCommandFactory
    {
        ICommand GetCommand(string name);
    }
}
