/*
 * Wraps a message text and optional format arguments. They serialize as separate "message" and
 * "params" values and are combined only in ToString. Implicit conversions to and from string let
 * it stand in wherever text is expected, keeping null as null.
 */
using System.Linq;
using Newtonsoft.Json;

namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public class SentryMessage
    {
        private readonly string message;
        private readonly object[] parameters;

        public SentryMessage(string format, params object[] parameters)
            : this(format)
        {
            this.parameters = parameters;
        }

        public SentryMessage(string message)
        {
            this.message = message;
        }

        [JsonProperty(PropertyName = "message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message => message;

        [JsonProperty(PropertyName = "params", NullValueHandling = NullValueHandling.Ignore)]
        public object[] Parameters => parameters;

        public override string ToString()
        {
            if (message == null || parameters == null || !parameters.Any())
            {
                return message ?? string.Empty;
            }

            // For example, ("Item {0}", 5) gives "Item 5". A format that refers to a missing
            // argument, such as "Item {1}" with one argument, throws, and the raw text is returned
            // instead.
            try
            {
                return string.Format(message, parameters);
            }
            catch
            {
                return message;
            }
        }

        public static implicit operator SentryMessage(string message)
        {
            if (message == null)
            {
                return null;
            }

            return new SentryMessage(message);
        }

        public static implicit operator string(SentryMessage message)
        {
            if (message == null)
            {
                return null;
            }

            return message.ToString();
        }
    }
}
