/*
 * Passes each name to the injected delegate and returns the ProxyCommand it builds, so only the
 * delegate decides how names map to commands.
 */
using System;
using System.Windows.Input;

using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Sdk.XF.Commands;

namespace Dordenor.Sdk.XF.Tiles
{
    /// <inheritdoc />
    public class ProxyCommandFactory : IProxyCommandFactory
    {
        private readonly Func<string, ProxyCommand> getProxyCommand;

        public ProxyCommandFactory(
            Func<string, ProxyCommand> getProxyCommand)
        {
            this.getProxyCommand = getProxyCommand;
        }

        /// <inheritdoc />
        public ICommand GetCommand(string name)
        {
            return getProxyCommand(name);
        }
    }
}
