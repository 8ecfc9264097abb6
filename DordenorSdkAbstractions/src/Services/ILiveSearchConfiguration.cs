/*
 * How search reacts while the user types.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ILiveSearchConfiguration
    {
        bool IsLiveSearchEnabled { get; }

        int LiveSearchAfterCharactersCount { get; }

        int LiveSearchWaitMilliseconds { get; }
    }
}
