/*
 * A contract resolver that keeps JSON property names equal to the C# member names.
 */
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;

namespace Dordenor.Sdk.Portable.Infrastructure
{
    /// <summary>
    /// Used to make Json serialization without rename  properties like UserName => userName.
    /// </summary>
    public class LongNameContractResolver : DefaultContractResolver
    {
        protected override IList<JsonProperty> CreateProperties(Type type, Newtonsoft.Json.MemberSerialization memberSerialization)
        {
            IList<JsonProperty> props = base.CreateProperties(type, memberSerialization);

            foreach (var prop in props)
            {
                // UnderlyingName is the member's own name, so UserName stays UserName, and any
                // name given by a JsonProperty attribute is replaced as well.
                prop.PropertyName = prop.UnderlyingName;
            }
            return props;
        }
    }
}
