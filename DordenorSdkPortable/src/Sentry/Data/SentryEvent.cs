/*
 * Holds one crash report, built from an exception or from a message, with a level, tags,
 * fingerprint, breadcrumbs and extra data. Every public constructor chains to the private one, so
 * Tags and Fingerprint are never null. The Message getter falls back to the exception's text when
 * no message was set.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public class SentryEvent
    {
        private readonly Exception exception;
        private IList<string> fingerprint;
        private SentryMessage message;
        private IDictionary<string, string> tags;

        public SentryEvent(Exception exception)
            : this(exception, ErrorLevel.Error)
        {
        }

        public SentryEvent(Exception exception, ErrorLevel errorLevel)
            : this()
        {
            // Copies the trace text into the exception's own Data dictionary under
            // "StringStackTrace", so it travels with the exception object. The exception must not
            // be null, because this line dereferences it before anything is stored.
            exception.Data["StringStackTrace"] = exception.StackTrace;

            this.exception = exception;
            Level = errorLevel;
        }

        public SentryEvent(SentryMessage message)
            : this()
        {
            Message = message;
            Level = ErrorLevel.Error;
        }

        public SentryEvent(SentryMessage message, ErrorLevel errorLevel)
            : this()
        {
            Message = message;
            Level = errorLevel;
        }

        /// <summary>
        /// Tags and Fingerprint start as empty collections here, while Breadcrumbs and Extra stay
        /// null.
        /// </summary>
        private SentryEvent()
        {
            Tags = new Dictionary<string, string>();
            Fingerprint = new List<string>();
        }

        public Exception Exception => exception;

        public object Extra { get; set; }

        public List<Breadcrumb> Breadcrumbs { get; set; }

        public IList<string> Fingerprint
        {
            get => fingerprint;
            internal set => fingerprint = value ?? new List<string>(); // Default to empty list when setting null
        }

        public ErrorLevel Level { get; set; }

        public SentryMessage Message
        {
            // An explicit message wins. Otherwise the exception's Message string becomes a
            // SentryMessage through the implicit conversion, and when neither exists the result is
            // null.
            get => message ?? (SentryMessage)Exception?.Message;
            set => message = value;
        }

        // Falls back to empty when setting null
        public IDictionary<string, string> Tags
        {
            get => tags;
            internal set => tags = value ?? new Dictionary<string, string>();
        }
    }
}
