/*
 * Deserializes tile responses. It first adds a "$type" property to each element of a "Tiles" array
 * whose "Type" maps, through ITilesManager, to a different serialization type name. The adjusted
 * object is then deserialized with TilesJsonSerializerSettings, which turn on TypeNameHandling.All
 * and pass every type name to TilesSerializationBinder, and that binder accepts only BaseTile
 * types. Writing throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Dordenor.Belberel.Tiles.Denormalization;
using Dordenor.Sdk.Abstractions;
using Dordenor.Sdk.Abstractions.DataModels;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.Portable.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Dordenor.Sdk.Portable.Tiles
{

    public class TilesJsonConverter : BaseJsonConverter
    {
        #region Overriden 
        /// <summary>
        /// Accepts any type, so the converter applies wherever it is registered.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override bool CanWrite => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            Contract.Requires<ArgumentNullException>(reader != null, "TilesJsonConverter:ReadJson - Reader is required.");

            // JObject.Load expects the reader to be positioned on a JSON object.
            var jObject = JObject.Load(reader);

            Contract.Requires<ArgumentNullException>(jObject != null, "TilesJsonConverter:ReadJson - Could not load JObject."
                + $"JsonReader: {reader.ToString()}, ObjectType: {objectType.ToString()}.");

            if (jObject["Tiles"] != null)
            {
                // A lifetime scope on the global container resolves ITilesManager for this call
                // and is disposed after the loop.
                using (var scope = AppContainer.Container.BeginLifetimeScope())
                {
                    var tilesManager = scope.Resolve<ITilesManager>();

                    foreach (var child in jObject["Tiles"].Children())
                    {
                        // Elements with no string Type, or with no mapped type, are left unchanged
                        // and keep any "$type" they already carry.
                        var xType = child.Value<string>("Type");
                        if (!string.IsNullOrWhiteSpace(xType))
                        {
                            var fType = tilesManager.GetSerializationType(xType);


                            if (!string.IsNullOrWhiteSpace(fType))
                            {
                                // When the mapped name equals Type, no "$type" is written. When it
                                // differs, for example Type "banner" mapped to a class name, that
                                // class name becomes "$type".
                                if (xType != fType)
                                {
                                    child["$type"] = fType;
                                }
                            }
                        }
                    }
                }
            }



            // Deserializes the edited JObject with new tile settings, so each "$type" goes through
            // TilesSerializationBinder.
            return jObject.ToObject(objectType, GetSerializer(new TilesJsonSerializerSettings()));
        }

        /// <summary>
        /// Writing is not supported, the API won't support this call.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="value"></param>
        /// <param name="serializer"></param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
        #endregion
    }

    public class TilesJsonSerializerSettings : StandardJsonSerializerSettings
    {
        public TilesJsonSerializerSettings()
        {
            // Replaces the converter list from the base settings with only this tile converter.
            Converters = new List<JsonConverter>(new JsonConverter[] { new TilesJsonConverter() });
            TypeNameHandling = TypeNameHandling.All;
            SerializationBinder = new TilesSerializationBinder();
        }
    }

    /// <summary>
    /// Lets the type names in a tiles response name tile types alone.
    /// </summary>
    public class TilesSerializationBinder : DefaultSerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            var type = base.BindToType(assemblyName, typeName);
            // Every "$type" met in the data, including one on the outer object, must name a
            // BaseTile subclass, or deserialization stops with this exception. IsAssignableFrom
            // returns false for null, so an unresolved type also fails here.
            if (!typeof(BaseTile).IsAssignableFrom(type))
            {
                throw new JsonSerializationException($"TilesSerializationBinder:BindToType - {typeName} is not a tile type.");
            }

            return type;
        }
    }
}
