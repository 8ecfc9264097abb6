/*
 * The user profile before and after a refresh.
 */
using Dordenor.Go.Contracts.Messages;

namespace Dordenor.Sdk.Abstractions.Data
{
    public class ProfilesContainer
    {
        public ProfilesContainer(GetProfileResponse oldProfile, GetProfileResponse newProfile)
        {
            this.OldProfile = oldProfile;
            this.NewProfile = newProfile;
        }

        public GetProfileResponse OldProfile { get; }

        public GetProfileResponse NewProfile { get; }
    }
}
