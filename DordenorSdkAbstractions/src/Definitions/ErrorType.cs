/*
 * Where an error came from: the backend, the platform, or a player DRM failure.
 */
namespace Dordenor.Sdk.Abstractions.Definitions
{
    public enum ErrorType
    {
        Unknown,
        Backend,
        Native,
        NoKey,
        KeyExpired,
        ResourceBusy,
        InsufficientOutputProtection,
        SessionNotOpened
    }
}
