/*
 * Builds a Google Cast MediaMetadata from a CastMetadata by reflection. Each property whose name
 * appears in the key table is read, converted by its descriptor's kind and stored under the
 * descriptor's key. Non-blank image URLs are then added as web images. The table built in the
 * constructor maps only Title, so every other property is skipped.
 */
namespace Belberel.Sdk.Lib.Droid.Services.Implementations
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Android.Gms.Cast;
    using Android.Gms.Common.Images;

    using Belberel.Sdk.Abstractions.Data;
    using Belberel.Sdk.Abstractions.Definitions;

    using MediaMetadata = Android.Gms.Cast.MediaMetadata;
    using Uri = Android.Net.Uri;

    public class CastMetadataTranslatorService : ICastMetadataTranslatorService
    {
        /// <summary>
        /// Maps a CastMetadata property name to the Cast key and value kind it is stored under.
        /// Lookup is by exact, case-sensitive property name.
        /// </summary>
        private readonly Dictionary<string, ICastDataDescriptor> metadataKeys;

        public CastMetadataTranslatorService()
        {
            this.metadataKeys = new Dictionary<string, ICastDataDescriptor>
                                    {
                                        { "Title", new StringCastDataDescriptor(MediaMetadata.KeyTitle) }
                                    };
        }

        public MediaMetadata Translate(CastMetadata castMetadata)
        {
            var mediaMetadata = new MediaMetadata((int)castMetadata.MediaType);

            // GetType returns the runtime type, so properties of a subclass are enumerated too,
            // though only names in the key table have any effect.
            foreach (var propertyInfo in castMetadata.GetType().GetProperties())
            {
                this.ParseAndAddPropertyValue(castMetadata, mediaMetadata, propertyInfo);
            }

            if (castMetadata.ImagesUrls != null)
            {
                // Null, empty and whitespace-only URLs are skipped. The rest go to Uri.Parse
                // unchecked.
                foreach (var imageUrl in castMetadata.ImagesUrls.Where(s => !string.IsNullOrWhiteSpace(s)))
                {
                    mediaMetadata.AddImage(new WebImage(Uri.Parse(imageUrl)));
                }
            }

            return mediaMetadata;
        }

        private void ParseAndAddPropertyValue(CastMetadata castMetadata, MediaMetadata mediaMetadata, System.Reflection.PropertyInfo propertyInfo)
        {
            if (this.metadataKeys.TryGetValue(propertyInfo.Name, out ICastDataDescriptor descriptor))
            {
                var value = propertyInfo.GetValue(castMetadata);

                // A null property value adds no entry, so the key stays absent instead of holding
                // an empty value.
                if(value == null)
                {
                    return;
                }

                switch (descriptor.CastMetadataKind)
                {
                    case CastMetadataKind.Double:
                        // Numeric kinds round-trip through ToString and TryParse. A value that
                        // fails to parse is dropped with no entry and no error.
                        if (double.TryParse(value.ToString(), out double doubleValue))
                        {
                            mediaMetadata.PutDouble(descriptor.Key, doubleValue);
                        }

                        break;
                    case CastMetadataKind.Int:
                        if (int.TryParse(value.ToString(), out int intValue))
                        {
                            mediaMetadata.PutInt(descriptor.Key, intValue);
                        }

                        break;
                    case CastMetadataKind.String:
                        mediaMetadata.PutString(descriptor.Key, value.ToString());
                        break;
                }
            }
        }
    }
}
