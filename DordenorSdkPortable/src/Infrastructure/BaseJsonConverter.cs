/*
 * Base for JSON converters that need a serializer with themselves left out of its converter list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Dordenor.Sdk.Portable.Infrastructure
{
    public abstract class BaseJsonConverter : JsonConverter
    {
        public JsonSerializer GetSerializer(JsonSerializerSettings serializerSettings)
        {
            if (serializerSettings == null)
                serializerSettings = new StandardJsonSerializerSettings();

            var converters = serializerSettings.Converters != null ?
                    serializerSettings.Converters.ToList() : new List<JsonConverter>();
            // Only the first converter of this exact runtime type is removed, so nested values
            // serialized with the result do not come back to this converter.
            var currentConverter = converters.FirstOrDefault(x => x.GetType() == GetType());
            if (currentConverter != null)
                converters.Remove(currentConverter);

            var serializer = JsonSerializer.Create(serializerSettings);
            // Create copies the settings' converters into the serializer, so that list is cleared
            // and refilled with the filtered copy. The settings object itself is left unchanged.
            serializer.Converters.Clear();
            foreach (var converter in converters)
                serializer.Converters.Add(converter);
            return serializer;
        }
    }
}
