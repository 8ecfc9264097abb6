/*
 * Builds the frame list for a report from an exception's stack trace, wrapping each frame as a
 * SentryExceptionFrame, and renders the frames as text in ToString.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Autofac;
using Dordenor.Sdk.Portable.Infrastructure;
using Newtonsoft.Json;

namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public class SentryStacktrace
    {
        public SentryStacktrace(Exception exception)
        {
            if (exception == null)
            {
                return;
            }

            using (var scope = AppContainer.Container?.BeginLifetimeScope())
            {
                // Passing true asks for file and line information where the runtime has it.
                // GetFrames can return null, which leaves Frames null.
                StackFrame[] rawFrames = new StackTrace(exception, true).GetFrames();

                Frames = rawFrames?.Select(f => new SentryExceptionFrame(f)).ToArray();
            }
        }

        [JsonProperty(PropertyName = "frames")]
        public SentryExceptionFrame[] Frames { get; set; }

        public override string ToString()
        {
            if (Frames == null || !Frames.Any())
            {
                return string.Empty;
            }

            var stringBuilder = new StringBuilder();

            foreach (var frame in Frames)
            {
                // Each frame goes on its own line behind the usual "   at " prefix of .NET stack
                // trace text.
                stringBuilder.Append("   at ");
                stringBuilder.Append(frame);
                stringBuilder.AppendLine();
            }

            return stringBuilder.ToString();
        }
    }
}
