/*
 * How an API call ended on the SDK side; names that writers and readers use for one outcome stand on one value.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public enum RequestStatusCode
    {
        Ok = 0,
        NoError = Ok,
        NoNetworkConnection = 1,
        NoInternetConnection = NoNetworkConnection,
        OperationCancelled = 2,
        RequestCanceled = OperationCancelled,
        TimeoutException = 3,
        TimeOutException = TimeoutException,
        TimeoutError = TimeoutException,
        ServerNotAvailable = 4,
        ConnectionError = ServerNotAvailable,
        WebException = 5,
        NetworkError = WebException,
        UnknownHttpException = 6,
        ConnectionAlreadyBeenMade = 7,
        ObjectDisposed = 8,
        JsonParsingError = 9,
        ServerHttpError = 10,
        SdkUnhandledException = 11,
        UnexpectedException = SdkUnhandledException
    }
}
