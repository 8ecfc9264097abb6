/*
 * Builds a track description from a language and an optional track subtype.
 */
using Dordenor.Video.Contracts.Messages;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IAudioTrackDescriptionService
    {
        string GetTrackDescription(string language, MediaTrackSubtype? mediaTrackSubtype);
    }
}
