/*
 * Turns an object into request data: ToPost gives its JSON text, and ToGet gives a query string of
 * "name=value" pairs joined by "&". ToGet collects properties from the object's runtime type and
 * every base type through GetProperties. It skips properties whose value is null and formats each
 * remaining one through GetPropertyNameAndValue. That method picks the first match among a
 * caller-supplied formatter for the exact property type, the two identifier types, the two list
 * types, and plain URL-encoded ToString.
 */
using Dordenor.Common;
using Dordenor.Sdk.Abstractions.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    /// <summary>
    /// Api Data serializer
    /// </summary>
    public class ApiDataSerializer : IApiDataSerializer
    {
        /// <summary>
        /// Convert obect to the Post data
        /// </summary>
        /// <param name="obj">Obj to convert</param>
        /// <returns>Converted string</returns>
        public string ToPost(object obj)
        {
            // A null object gives an empty string rather than the JSON text "null".
            var result = string.Empty;
            if (obj != null)
            {
                result = JsonConvert.SerializeObject(obj);
            }

            return result;
        }

        /// <summary>
        /// Convert obect to the Get data
        /// </summary>
        /// <param name="obj">Obj to convert</param>
        /// <param name="fieldsMap">Fields names map</param>
        /// <param name="funcs">Funcs </param>
        /// <returns>Converted string</returns>
        public string ToGet(object obj, Dictionary<string, string> fieldsMap = null, Dictionary<Type, Func<string, object, string>> funcs = null)
        {
            // Unlike ToPost, a null object gives null here, not an empty string.
            if (obj == null)
            {
                return null;
            }

            // Properties are added derived-type first, so the pairs come out with the runtime
            // type's own properties before inherited ones.
            var properties = new List<PropertyInfo>();
            GetProperties(properties, obj.GetType());

            // GetValue runs once in this filter and again while formatting, so each non-null
            // property getter is read twice.
            var result = properties.Where(p => p.GetValue(obj, null) != null)
                .Select(p => GetPropertyNameAndValue(obj, p, fieldsMap, funcs));

            // An empty list property returns null from GetCommaDelimitedString, and Join writes it
            // as an empty entry, for example "a=1&&b=2".
            return string.Join("&", result.ToArray());
        }

        /// <summary>
        /// Gets the properties of obj
        /// </summary>
        /// <param name="properties">Properties to fill</param>
        /// <param name="obj">Object </param>
        private void GetProperties(List<PropertyInfo> properties, Type obj)
        {
            // DeclaredProperties only holds members declared on that exact type, so the recursion
            // climbs BaseType until it is null to pick up inherited properties as well.
            properties.AddRange(obj.GetTypeInfo().DeclaredProperties);
            if (obj.GetTypeInfo().BaseType != null)
            {
                GetProperties(properties, obj.GetTypeInfo().BaseType);
            }
        }

        /// <summary>
        /// Gets the name of the property and its value
        /// </summary>
        /// <param name="sourceObject">Source object</param>
        /// <param name="property">Property</param>
        /// <param name="fieldsMap">Fields names map</param>
        /// <param name="funcs">Funcs </param>
        /// <returns>Uri Name-Value </returns>
        private static string GetPropertyNameAndValue(object sourceObject, PropertyInfo property, Dictionary<string, string> fieldsMap = null, Dictionary<Type, Func<string, object, string>> funcs = null)
        {
            string result;

            // The mapped name replaces the property name for every branch below, and it is not
            // URL-encoded, so mapped names must already be query-safe.
            var fieldName = fieldsMap != null && fieldsMap.ContainsKey(property.Name) ? fieldsMap[property.Name] : property.Name;

            // A caller's formatter comes first and can override the built-in branches for that
            // type. It receives the field name and the raw value and must return the whole
            // "name=value" segment itself.
            if (funcs != null && funcs.ContainsKey(property.PropertyType))
            {
                result = funcs[property.PropertyType].Invoke(fieldName, property.GetValue(sourceObject, null));
            }
            else if (property.PropertyType == typeof(ExternalEntityIdentifier))
            {
                result = GetExternalEntityIdentifierValue(property, fieldName, sourceObject);
            }
            else if (property.PropertyType == typeof(EntityIdentifier))
            {
                result = GetEntityIdentifierValue(property, fieldName, sourceObject);
            }
            else if (property.PropertyType == typeof(List<string>))
            {
                // Both type checks need an exact match: a property declared as List<int> or
                // IList<string> falls through to the ToString branch instead.
                result = GetCommaDelimitedString<string>(property, fieldName, sourceObject);
            }
            else if (property.PropertyType == typeof(IList<int>))
            {
                result = GetCommaDelimitedString<int>(property, fieldName, sourceObject);
            }
            else
            {
                // For example, Title = "a b" with fieldsMap {"Title": "t"} gives "t=a+b", because
                // WebUtility.UrlEncode writes spaces as "+".
                result = fieldName + "=" + WebUtility.UrlEncode(property.GetValue(sourceObject, null).ToString());
            }

            return result;
        }

        /// <summary>
        /// Writes one identifier as "Field.Kind=value", using the first non-empty form in this
        /// order: ExternalId, then Codename, then Id.
        /// </summary>
        private static string GetExternalEntityIdentifierValue(PropertyInfo property, string fieldName, object sourceObject)
        {
            var value = (ExternalEntityIdentifier)property.GetValue(sourceObject, null);

            var result = fieldName + ".";
            if (!string.IsNullOrEmpty(value.ExternalId))
            {
                result += "ExternalId=" + WebUtility.UrlEncode(value.ExternalId);
            }
            else if (!string.IsNullOrEmpty(value.Codename))
            {
                result += "Codename=" + WebUtility.UrlEncode(value.Codename);
            }
            else
            {
                // Id is used only when both strings are empty and is written without encoding. An
                // example is "Channel.Id=42".
                result += "Id=" + value.Id;
            }

            return result;
        }

        private static string GetEntityIdentifierValue(PropertyInfo property, string fieldName, object sourceObject)
        {
            var value = (EntityIdentifier)property.GetValue(sourceObject, null);

            var result = fieldName + ".";
            // Here Codename wins when present, for example "Channel.Codename=news"; otherwise the
            // Id is used.
            if (!string.IsNullOrEmpty(value.Codename))
            {
                result += "Codename=" + WebUtility.UrlEncode(value.Codename);
            }
            else
            {
                result += "Id=" + value.Id;
            }

            return result;
        }

        private static string GetCommaDelimitedString<T>(PropertyInfo property, string fieldName, object sourceObject)
        {
            // The value is cast to IEnumerable<T>, so the property's runtime value must implement
            // it for the T chosen by the caller.
            var value = (IEnumerable<T>)property.GetValue(sourceObject, null);

            if (value == null || !value.Any())
            {
                return null;
            }

            // Each item is encoded on its own while the commas stay literal, so ["a", "b c"] under
            // "Tags" becomes "Tags=a,b+c".
            return fieldName + "=" + string.Join(",", value.Select(v => WebUtility.UrlEncode(Convert.ToString(v))).ToArray());
        }
    }
}
