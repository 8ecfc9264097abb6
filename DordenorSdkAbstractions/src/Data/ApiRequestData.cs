/*
 * One API call to make: target, arguments, how to serialize them and how to read the answer.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Dordenor.Sdk.Abstractions.Services;
using Newtonsoft.Json;

namespace Dordenor.Sdk.Abstractions.Data
{
    public class ApiRequestData<TArgs>
    {
        public string TargetUrl { get; set; }

        public TArgs ApiRequestArgs { get; set; }

        public IApiDataSerializer DataSerializer { get; set; }

        public Dictionary<string, string> PropertiesMap { get; set; }

        public Dictionary<Type, Func<string, object, string>> SerializerFuncs { get; set; }

        public Guid RequestId { get; set; } = Guid.NewGuid();

        public bool AllowRepeat { get; set; } = true;

        public JsonSerializerSettings JsonSerializerSettings { get; set; }

        public CancellationToken? CancellationToken { get; set; }
    }
}
