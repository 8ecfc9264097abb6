/*
 * Default serializer settings whose only change is the LongNameContractResolver, so member names
 * are used as JSON names.
 */
using Newtonsoft.Json;

namespace Dordenor.Sdk.Portable.Infrastructure
{
    public class StandardJsonSerializerSettings : JsonSerializerSettings
    {
        public StandardJsonSerializerSettings()
        {
            ContractResolver = new LongNameContractResolver();
        }
    }
}
