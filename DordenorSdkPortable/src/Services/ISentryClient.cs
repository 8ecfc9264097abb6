/*
 * Contract of the crash-report client: captures events, keeps breadcrumbs and holds the report settings.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Definitions;
using Dordenor.Sdk.Portable.Sentry;
using Dordenor.Sdk.Portable.Sentry.Data;
using Dordenor.Sdk.Portable.Sentry.Logging;

namespace Dordenor.Sdk.Portable.Services
{
    public interface ISentryClient
    {
        Func<Requester, Requester> BeforeSend { get; set; }

        Action<Exception> ErrorOnCapture { get; set; }

        bool Compression { get; set; }

        Dsn CurrentDsn { get; }

        IScrubber LogScrubber { get; set; }

        string Logger { get; set; }

        string Release { get; set; }

        string Environment { get; set; }

        string Platform { get; set; }

        IDictionary<string, string> Tags { get; }

        TimeSpan Timeout { get; set; }

        bool IgnoreBreadcrumbs { get; set; }

        Task<string> CaptureAsync(SentryEvent @event);

        string Capture(SentryEvent @event);

        void AddTrail(Breadcrumb breadcrumb);

        void RestartTrails();

        void RegisterPlugins(params ITagPlugin[] tagPlugins);
    }
}
