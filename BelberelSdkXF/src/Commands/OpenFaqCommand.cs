/*
 * Command whose Execute asks the injected external links service to open the FAQ; the module
 * registers it as a named ICommand.
 */
using System.Windows.Input;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.XF.Commands;

namespace Belberel.Sdk.XF.Commands
{
	public class OpenFaqCommand : BaseCommand, ICommand
	{
		private readonly IExternalLinksService externalLinksService;

		public OpenFaqCommand(IExternalLinksService externalLinksService)
		{
			this.externalLinksService = externalLinksService;
		}

		public override void Execute()
		{
			externalLinksService.OpenFaq();
		}
	}
}
