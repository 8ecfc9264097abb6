/*
 * Writes each enum value as its member name in lowercase, using the invariant culture, so
 * ErrorLevel.Error becomes error. Reading is left to the base StringEnumConverter.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Dordenor.Sdk.Portable.Sentry.Serialization
{
    /// <summary>
    /// Serializes enums as strings and lower cases them. This is used so the payload is normalized. In addition,
    /// Sentry does not recognize our enums since our enums are PascalCase, but Sentry uses lower cases/snake cases.
    /// </summary>
    public class LowerInvariantStringEnumConverter : StringEnumConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (!(value is Enum))
            {
                return;
            }

            // Invariant casing keeps the output the same under any current culture.
            var enumAsString = value.ToString().ToLowerInvariant();
            writer.WriteValue(enumAsString);
        }
    }
}
