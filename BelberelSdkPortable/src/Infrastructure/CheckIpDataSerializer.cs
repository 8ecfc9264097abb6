/*
 * Builds request text for an IP check: GET yields "ip=" followed by the object's ToString and
 * ignores the field map and converters, while POST is not supported.
 */
using System;
using System.Collections.Generic;

using Dordenor.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Infrastructure
{
    class CheckIpDataSerializer : IApiDataSerializer
    {
        public string ToGet(object obj, Dictionary<string, string> fieldsMap, Dictionary<Type, Func<string, object, string>> funcs)
        {
            return $"ip={obj.ToString()}";
        }

        public string ToPost(object obj) => throw new NotSupportedException();
    }
}
