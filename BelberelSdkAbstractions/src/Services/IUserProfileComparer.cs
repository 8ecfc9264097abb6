/*
 * Declares two comparison overloads: one over a ProfilesContainer, and one over an old and a new
 * profile response.
 */
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IUserProfileComparer
    {
        bool Compare(ProfilesContainer profilesContainer);

        bool Compare(GetProfileResponse oldProfile, GetProfileResponse newProfile);
    }
}
