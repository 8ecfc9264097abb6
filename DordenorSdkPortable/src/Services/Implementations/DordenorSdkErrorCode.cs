/*
 * Error codes of the Dordenor SDK; Unknown (0) stands for any error without a definition.
 */
namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public enum DordenorSdkErrorCode
    {
        Unknown,
        WebException,
        NoInternetConnection,
        TimeoutException,
        OperationCancelledException
    }
}
