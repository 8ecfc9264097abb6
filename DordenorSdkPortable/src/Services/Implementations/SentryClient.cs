/*
 * Builds and sends crash-report events. Each captured event is checked against the logging level
 * held in the shared app data, gets plugin tags and the client's default tags merged in, and
 * carries the recorded breadcrumbs. The packet factory then turns it into a packet that a
 * Requester sends. Send failures never escape: they go to ErrorOnCapture or are written out with
 * request and response details. Breadcrumbs are shared state: AddTrail appends them, every event
 * takes the whole set, and Info or Error captures clear it. A blank Dsn leaves the client inert,
 * with every capture returning an empty string.
 */
using Dordenor.Sdk.Portable.Sentry;
using Dordenor.Sdk.Portable.Sentry.Data;
using Dordenor.Sdk.Portable.Sentry.Logging;
using Dordenor.Sdk.Portable.Sentry.Utilities;
using Dordenor.Sdk.Abstractions.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using System.Linq;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Definitions;

namespace Dordenor.Sdk.Portable.Services.Implementations
{

    public class SentryClient : ISentryClient
    {
        readonly Dsn currentDsn;
        readonly IDictionary<string, string> defaultTags;
        readonly IJsonPacketFactory jsonPacketFactory;
        readonly ISentryUserFactory sentryUserFactory;
        readonly ISentryOsFactory sentryOsFactory;
        readonly ISentryAppFactory sentryAppFactory;
        readonly ISentryDeviceFactory sentryDeviceFactory;
        readonly AppSettings appSettings;
        readonly IAppDataContainer<DordenorSdkAppData> appDataContainer;
        /// <summary>
        /// Created with a capacity of 100 and filled by AddTrail; its contents are attached to each
        /// outgoing event.
        /// </summary>
        readonly CircularBuffer<Breadcrumb> breadcrumbs;
        /// <summary>
        /// True only when the settings carry a non-blank Dsn; when false, the constructor leaves
        /// the DSN, factories, default tags and breadcrumb buffer null.
        /// </summary>
        readonly bool isConfigured;

        public SentryClient(AppSettings appSettings, IAppDataContainer<DordenorSdkAppData> appDataContainer, IJsonPacketFactory jsonPacketFactory = null, ISentryUserFactory sentryUserFactory = null, ISentryOsFactory sentryOsFactory = null, ISentryAppFactory sentryAppFactory = null, ISentryDeviceFactory sentryDeviceFactory = null)
        {
            this.appSettings = appSettings;
            this.appDataContainer = appDataContainer;
            this.isConfigured = !string.IsNullOrWhiteSpace(appSettings.Dsn);
            if (isConfigured)
            {
                currentDsn = new Dsn(appSettings.Dsn);
                // Injected factories take precedence; the defaults here are built only when the
                // matching argument is null.
                this.jsonPacketFactory = jsonPacketFactory ?? new JsonPacketFactory();
                this.sentryUserFactory = sentryUserFactory ?? new SentryUserFactory();
                this.sentryOsFactory = sentryOsFactory ?? new SentryOsFactory();
                this.sentryAppFactory = sentryAppFactory ?? new SentryAppFactory(appSettings);
                this.sentryDeviceFactory = sentryDeviceFactory ?? new SentryDeviceFactory();
                // PreparePacket checks for this same literal, and a packet carrying it takes the
                // client's current Logger instead.
                Logger = "Xamarin.Forms";
                Timeout = TimeSpan.FromSeconds(5);
                defaultTags = new Dictionary<string, string>();
                breadcrumbs = new CircularBuffer<Breadcrumb>(100);
            }
        }

        /// <summary>
        /// Set by RegisterPlugins; each call replaces the previous array rather than adding to it.
        /// </summary>
        ITagPlugin[] tagPlugins;

        public Func<Requester, Requester> BeforeSend { get; set; }

        public Action<Exception> ErrorOnCapture { get; set; }

        public bool Compression { get; set; }

        public Dsn CurrentDsn
        {
            get
            {
                return currentDsn;
            }
        }

        public IScrubber LogScrubber { get; set; }

        public string Logger { get; set; }

        public string Release { get; set; }

        public string Environment { get; set; }

        public string Platform { get; set; }

        /// <summary>
        /// Returns the live dictionary, so callers add default tags by changing it; it is null when
        /// the client is not configured.
        /// </summary>
        public IDictionary<string, string> Tags
        {
            get
            {
                return defaultTags;
            }
        }

        public TimeSpan Timeout { get; set; }

        public bool IgnoreBreadcrumbs { get; set; }

        /// <summary>
        /// Returns an empty string when the client is unconfigured or the level filter rejects the
        /// event; otherwise it returns the result of SendAsync, which may be null or a
        /// server-supplied ID after a failed send.
        /// </summary>
        public async Task<string> CaptureAsync(SentryEvent @event)
        {
            var packet = PrepareJsonPacket(@event);
            if (packet == null)
                return string.Empty;

            string eventId = await SendAsync(packet);
            // Only Info and Error captures clear the breadcrumbs, even when sending failed, so
            // trails recorded before events of other levels carry over into the next event.
            if (@event.Level == ErrorLevel.Info || @event.Level == ErrorLevel.Error)
                RestartTrails();

            return eventId;
        }

        public string Capture(SentryEvent @event)
        {
            var packet = PrepareJsonPacket(@event);
            if (packet == null)
                return string.Empty;

            var response = Send(packet);
            if (@event.Level == ErrorLevel.Info || @event.Level == ErrorLevel.Error)
                RestartTrails();

            return response;
        }

        /// <summary>
        /// Null breadcrumbs, and all breadcrumbs while IgnoreBreadcrumbs is set, are dropped; a
        /// missing Data dictionary is created so a local timestamp with offset can be added, and an
        /// existing timestamp entry is kept.
        /// </summary>
        public void AddTrail(Breadcrumb breadcrumb)
        {
            if (IgnoreBreadcrumbs || !isConfigured)
                return;
            if (breadcrumb == null)
                return;
            if (breadcrumb.Data == null)
                breadcrumb.Data = new Dictionary<string, string>();
            if (!breadcrumb.Data.ContainsKey("timestamp"))
                breadcrumb.Data.Add("timestamp", DateTimeOffset.Now.ToString("yyyy-MM-ddTHH:mm:ss.ffffffzzz"));

            breadcrumbs.Add(breadcrumb);
        }

        public void RestartTrails()
        {
            if (isConfigured) breadcrumbs.Clear();
        }

        public void RegisterPlugins(params ITagPlugin[] tagPlugins)
        {
            this.tagPlugins = tagPlugins;
        }

        /// <summary>
        /// Reads the level from the shared app data on every call, so a change there applies to the
        /// next capture: All passes every event, InfoAndError passes only Info and Error, and any
        /// other setting passes none.
        /// </summary>
        private bool CanLogEvent(SentryEvent sentryEvent)
        {
            bool canLog = false;
            if (appDataContainer.Data.SentryLevelLogging == SentryLevelLogging.All)
                canLog = true;
            else if (appDataContainer.Data.SentryLevelLogging == SentryLevelLogging.InfoAndError)
            {
                if (sentryEvent.Level == ErrorLevel.Info || sentryEvent.Level == ErrorLevel.Error)
                    canLog = true;
            }

            return canLog;
        }

        /// <summary>
        /// Adds each registered plugin's tag to the event's own dictionary in place, creating a
        /// Dictionary when the event had none; with a Dictionary, Add throws ArgumentException when
        /// a plugin's key is already present.
        /// </summary>
        IDictionary<string, string> GenerateTags(IDictionary<string, string> tags)
        {
            if (tags == null)
                tags = new Dictionary<string, string>();

            if (tagPlugins != null)
            {
                foreach (var tagPlugin in tagPlugins)
                {
                    tags.Add(tagPlugin.GetTag());
                }
            }

            return tags;
        }

        /// <summary>
        /// The configuration check comes before the null check, so an unconfigured client returns
        /// null even for a null event, while a configured one throws.
        /// </summary>
        JsonPacket PrepareJsonPacket(SentryEvent @event)
        {
            if (!isConfigured)
                return null;
            if (@event == null)
                throw new ArgumentNullException("event");
            if (!CanLogEvent(@event))
                return null;
            // Plugin tags are applied first and default tags second, so MergeTags treats plugin
            // keys as event keys that override the defaults.
            @event.Tags = GenerateTags(@event.Tags);
            @event.Tags = MergeTags(@event.Tags);
            // When the buffer is empty the event keeps whatever Breadcrumbs it already had.
            if (!breadcrumbs.IsEmpty())
                @event.Breadcrumbs = breadcrumbs.ToList();

            return jsonPacketFactory.Create(CurrentDsn.ProjectID, @event);
        }

        /// <summary>
        /// Fills each blank packet field from the client: Logger, Environment, Platform and Release
        /// come from the properties and ServerName from the API host. Device, OS, app and user
        /// contexts come from the factories. Values already on the packet win.
        /// </summary>
        internal protected virtual JsonPacket PreparePacket(JsonPacket packet)
        {
            // Logger is also replaced when it holds the default Xamarin.Forms and the client's
            // Logger is non-blank: a packet logger of Xamarin.Forms with a client Logger of Player
            // becomes Player, while a packet logger of Custom stays Custom.
            packet.Logger = string.IsNullOrWhiteSpace(packet.Logger) || (packet.Logger == "Xamarin.Forms" && !string.IsNullOrWhiteSpace(Logger)) ? Logger : packet.Logger;
            packet.Contexts.Device = packet.Contexts.Device ?? sentryDeviceFactory.Create();
            packet.Contexts.Os = packet.Contexts.Os ?? sentryOsFactory.Create();
            packet.Contexts.App = packet.Contexts.App ?? sentryAppFactory.Create();
            packet.Environment = string.IsNullOrWhiteSpace(packet.Environment) ? Environment : packet.Environment;
            packet.Platform = string.IsNullOrWhiteSpace(packet.Platform) ? Platform : packet.Platform;
            packet.Release = string.IsNullOrWhiteSpace(packet.Release) ? Release : packet.Release;
            packet.ServerName = string.IsNullOrWhiteSpace(packet.ServerName) ? appSettings.ApiHost : packet.ServerName;
            packet.User = packet.User ?? sentryUserFactory.Create();
            return packet;
        }

        /// <summary>
        /// BeforeSend may return a different Requester, and that one is sent and disposed; any
        /// exception from construction, the hook or the request becomes the return value of
        /// HandleException instead of propagating.
        /// </summary>
        protected virtual async Task<string> SendAsync(JsonPacket packet)
        {
            Requester requester = null;
            try
            {
                requester = new Requester(packet, this);

                {
                    if (BeforeSend != null)
                        requester = BeforeSend(requester);

                    return await requester.RequestAsync();
                }
            }
            catch (Exception ex)
            {
                return HandleException(ex, requester);
            }
            finally
            {
                if (requester != null)
                {
                    requester.Dispose();
                }
            }
        }

        /// <summary>
        /// Works like SendAsync, with the same hook, disposal and failure handling, but sends
        /// synchronously.
        /// </summary>
        protected virtual string Send(JsonPacket packet)
        {
            Requester requester = null;
            try
            {
                requester = new Requester(packet, this);
                {
                    if (BeforeSend != null)
                        requester = BeforeSend(requester);

                    return requester.Request();
                }
            }
            catch (Exception ex)
            {
                return HandleException(ex, requester);
            }
            finally
            {
                if (requester != null)
                {
                    requester.Dispose();
                }
            }
        }

        string HandleException(Exception exception, Requester requester)
        {
            string sentryEventID = null;
            try
            {
                // When ErrorOnCapture is set it is the only handling: nothing is written and the
                // result is null.
                if (ErrorOnCapture != null)
                {
                    ErrorOnCapture(exception);
                    return null;
                }
                if (exception != null)
                    SystemUtil.WriteError(exception);
                if (requester != null)
                {
                    if (requester.Data != null)
                    {
                        SystemUtil.WriteError("Request body (raw):", requester.Data.Raw);
                        SystemUtil.WriteError("Request body (scrubbed):", requester.Data.Scrubbed);
                    }
                }
                // Only a WebException that carries a response can yield an event ID: the
                // X-Sentry-ID header is returned, with a blank header mapped to null.
                var webException = exception as WebException;
                if (webException == null || webException.Response == null)
                    return null;
                var response = webException.Response;
                sentryEventID = response.Headers["X-Sentry-ID"];
                if (string.IsNullOrWhiteSpace(sentryEventID))
                    sentryEventID = null;
                // Response headers and body are written only when a response stream exists; the ID
                // found so far is returned either way.
                using (var stream = response.GetResponseStream())
                {
                    if (stream == null)
                        return sentryEventID;
                    string responseMessage;
                    using (var reader = new StreamReader(stream))
                    {
                        responseMessage = reader.ReadToEnd();
                    }
                    SystemUtil.WriteError("Response headers:", response.Headers.ToString());
                    SystemUtil.WriteError("Response body:", responseMessage);
                }
            }
            catch (Exception exception2)
            {
                // Failures while reporting are written out and swallowed, returning whatever ID
                // had been read before the failure.
                SystemUtil.WriteError(exception2.ToString());
            }
            return sentryEventID;
        }

        /// <summary>
        /// Event tags win over default tags: defaults {env=prod, app=tv} merged with {env=dev} give
        /// {app=tv, env=dev} in a new dictionary; a null argument returns the shared defaults
        /// dictionary itself.
        /// </summary>
        IDictionary<string, string> MergeTags(IDictionary<string, string> tags = null)
        {
            return tags == null ?
                Tags :
                Tags
                    .Where(kv => !tags.Keys.Contains(kv.Key))
                    .Concat(tags)
                    .ToDictionary(kv => kv.Key, kv => kv.Value);
        }
    }
}
