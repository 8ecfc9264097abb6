/*
 * Supplies the SDK's mapping from its four transport error codes to string keys. The keys match
 * those HttpClientService formats into StatusErrorMessage. A new list is built on every call.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Definitions;
using Dordenor.Sdk.Abstractions.Services;
using System.Collections.Generic;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class DordenorSdkErrorsProfile: IErrorsProfile
    {
        public IEnumerable<ErrorDefinition> LoadErrorDefinitions()
        {
            // Each key is a string-resource name that consumers such as
            // DordenorSdkModuleErrorHandler resolve through IStringsService.
            return new List<ErrorDefinition>
            {
                new ErrorDefinition(DordenorSdkErrorCode.WebException, "sdk.webException"),
                new ErrorDefinition(DordenorSdkErrorCode.NoInternetConnection, "sdk.noInternetConnection"),
                new ErrorDefinition(DordenorSdkErrorCode.TimeoutException, "sdk.timeoutException"),
                new ErrorDefinition(DordenorSdkErrorCode.OperationCancelledException, "sdk.operationCancelledException"),
            };
        }
    }
}
