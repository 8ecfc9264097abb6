/*
 * Reports a module error to the user as an alert with an empty title, the text looked up from the
 * definition's StringKey, and an OK button from the sdk.ok key; the exception argument does not
 * change what is shown.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Definitions;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class DordenorSdkModuleErrorHandler : IModuleErrorHandler
    {
        private readonly IStringsService stringsService;
        private readonly IAlertService alertService;

        public DordenorSdkModuleErrorHandler(IStringsService stringsService, IAlertService alertService)
        {
            this.stringsService = stringsService;
            this.alertService = alertService;
        }

        public async Task HandleAsync(ErrorDefinition errorDefinition, object exception)
        {
            await alertService.DisplayAlertAsync(string.Empty, stringsService.Format(errorDefinition.StringKey), stringsService.Format("sdk.ok"));
        }
    }
}
