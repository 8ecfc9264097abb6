/*
 * Converts SDK CastMetadata into Google Cast MediaMetadata for casting.
 */
using Android.Gms.Cast;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Lib.Droid.Services
{
    public interface ICastMetadataTranslatorService
    {
        MediaMetadata Translate(CastMetadata castMetadata);
    }
}
