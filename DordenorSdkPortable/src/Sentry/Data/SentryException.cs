/*
 * Turns a .NET exception into the serializable exception record: type name, source module, message
 * and a frame-based stack trace, each written under the JSON key on its property. ToString renders
 * the same data back as readable text.
 */
using System;
using System.Text;
using Newtonsoft.Json;

namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public class SentryException
    {
        private readonly string message;

        public SentryException(Exception exception)
        {
            // A null exception yields an instance with every property left null.
            if (exception == null)
            {
                return;
            }

            message = exception.Message;
            Module = exception.Source;
            Type = exception.GetType().FullName;
            Value = exception.Message;

            Stacktrace = new SentryStacktrace(exception);

            // Empty stack trace would be an invalid payload
            if (Stacktrace.Frames == null || Stacktrace.Frames.Length == 0)
            {
                Stacktrace = null;
            }
        }

        [JsonProperty(PropertyName = "module")]
        public string Module { get; set; }

        [JsonProperty(PropertyName = "stacktrace")]
        public SentryStacktrace Stacktrace { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();

            if (Type != null)
            {
                stringBuilder.Append(Type);
            }

            // Uses the private copy of the message rather than Value, so changing Value later does
            // not alter this text.
            if (message != null)
            {
                if (stringBuilder.Length > 0)
                {
                    stringBuilder.Append(": ");
                }

                stringBuilder.Append(message);
                stringBuilder.AppendLine();
            }

            if (Stacktrace != null)
            {
                stringBuilder.Append(Stacktrace);
            }

            // For example, type System.InvalidOperationException with message "boom" and no trace
            // gives "System.InvalidOperationException: boom". TrimEnd removes the trailing newline
            // left by AppendLine or by the last frame.
            return stringBuilder.ToString().TrimEnd();
        }
    }
}
