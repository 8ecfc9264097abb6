/*
 * Holds the user details sent with a report, each omitted from the JSON when null. Only Id and
 * IpAddress are set by the constructor.
 */
using Newtonsoft.Json;

namespace Dordenor.Sdk.Portable.Sentry.Data
{
    /// <summary>
    /// https://docs.sentry.io/hosted/clientdev/interfaces/user/
    /// </summary>
    public class SentryUser
    {
        public SentryUser(string userId, string ipAddress)
        {
            Id = userId;
            IpAddress = ipAddress;
        }

        [JsonProperty(PropertyName = "id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "email", NullValueHandling = NullValueHandling.Ignore)]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "ip_address", NullValueHandling = NullValueHandling.Ignore)]
        public string IpAddress { get; set; }

        [JsonProperty(PropertyName = "username", NullValueHandling = NullValueHandling.Ignore)]
        public string Username { get; set; }

        /// <summary>
        /// Returns null when no factory is given and otherwise whatever the factory builds, so
        /// callers can treat a missing factory as no user data.
        /// </summary>
        public static SentryUser GetUser(ISentryUserFactory factory)
        {
            if (factory == null)
            {
                return null;
            }

            return factory.Create();
        }
    }
}
