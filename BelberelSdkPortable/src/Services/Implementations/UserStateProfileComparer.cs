/*
 * Decides whether two profile responses are the same by reducing each one to a concatenated string
 * of selected fields and comparing the strings. Agreements, channels, contents, playlists,
 * products and regions contribute their identifiers and flags in collection order. A fixed run of
 * profile fields, including the login, follows them. A null profile reduces to an empty string, so
 * two null profiles compare equal.
 */
using Belberel.Sdk.Abstractions.Services;
using System;
using System.Linq;
using System.Text;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Go.Contracts.Messages;

namespace Belberel.Sdk.Portable.Services.Implementations
{
	public class UserStateProfileComparer : IUserProfileComparer
    {
        public UserStateProfileComparer()
        {
        }

        public bool Compare(ProfilesContainer profilesContainer)
        {
            return Compare(profilesContainer.OldProfile, profilesContainer.NewProfile);
        }

        public bool Compare(GetProfileResponse oldProfile, GetProfileResponse newProfile)
        {
            // A true result means no included field differs; anything left out of the string, such
            // as playlist keys, never affects the outcome.
            return GetProfileDataString(oldProfile) == GetProfileDataString(newProfile);
        }

        string GetProfileDataString(GetProfileResponse getProfileResponse)
        {
            if (getProfileResponse == null)
            {

                return string.Empty;
            }

            StringBuilder stringBuilder = new StringBuilder(300);

            if (getProfileResponse.Agreements != null)
            {
                // Entries are joined with no separator, so DefinitionId 12 with Value true becomes
                // "12True"; a null Value reads as False, the same as an explicit false.
                stringBuilder.Append(String.Join(string.Empty, getProfileResponse.Agreements
                                        .Select(a => a.DefinitionId + a.Value.GetValueOrDefault().ToString())));
            }

            if (getProfileResponse.AvailableChannels != null)
            {        
                // Each channel adds its Id followed by its four flags, for example
                // "7TrueFalseTrueFalse".
                stringBuilder.Append(String.Join(string.Empty, getProfileResponse.AvailableChannels
                                .Select(c => c.Id.ToString() + c.CanPlay.ToString() + c.CatchupEnabled.ToString() + c.NpvrEnabled.ToString() + c.TimeshiftEnabled.ToString())));
            }

            if (getProfileResponse.Contents != null)
            {
                stringBuilder.Append(String.Join(string.Empty, getProfileResponse.Contents.Select(c => c.ContentCodename)));
            }

            if (getProfileResponse.Playlists != null)
            {
                // Only playlist codenames are used and keys are ignored. SelectMany flattens each
                // joined string into characters and the outer Join rebuilds them, while a null
                // list adds nothing.
                stringBuilder.Append(String.Join(string.Empty, getProfileResponse.Playlists
                                    .SelectMany(kvp => kvp.Value == null ? string.Empty : String.Join(string.Empty, kvp.Value.Select(pl => pl.Codename)))));
            }

            if (getProfileResponse.Products != null)
            {
                stringBuilder.Append(String.Join(string.Empty, getProfileResponse.Products.Select(p => p.ProductCodename)));
            }

            if (getProfileResponse.Regions != null)
            {
                stringBuilder.Append(String.Join(string.Empty, getProfileResponse.Regions.Select(r => r.Codename)));
            }

            // These fields are appended with no separators. Listing the same items above in a
            // different order also changes the string.
            stringBuilder.Append(getProfileResponse.CatchupAgreementMissing);
            stringBuilder.Append(getProfileResponse.CatchupEnabled);
            stringBuilder.Append(getProfileResponse.Login);
            stringBuilder.Append(getProfileResponse.LpvrAgreementMissing);
            stringBuilder.Append(getProfileResponse.LpvrEnabled);
            stringBuilder.Append(getProfileResponse.NpvrAgreementMissing);
            stringBuilder.Append(getProfileResponse.NpvrEnabled);
            stringBuilder.Append(getProfileResponse.TimeshiftAgreementMissing);
            stringBuilder.Append(getProfileResponse.TimeshiftEnabled);

            return stringBuilder.ToString();
        }
    }
}
