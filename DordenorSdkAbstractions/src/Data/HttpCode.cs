/*
 * SDK statuses with a meaning of their own: an API host that answers with an HTTP error is taken as no longer valid.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public static class HttpCode
    {
        public const RequestStatusCode InvalidApiHostUrl = RequestStatusCode.ServerHttpError;
    }
}
