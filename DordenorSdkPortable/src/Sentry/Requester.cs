/*
 * Sends one prepared packet to the DSN's store endpoint as an HTTP POST of its scrubbed JSON (gzip when the client asks for compression), with the
 * X-Sentry-Auth header built from the DSN keys, and returns the event id the server answers with.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Dordenor.Sdk.Portable.Sentry.Data;
using Dordenor.Sdk.Portable.Sentry.Utilities;
using Dordenor.Sdk.Portable.Services.Implementations;
using Newtonsoft.Json.Linq;

namespace Dordenor.Sdk.Portable.Sentry
{
    public class Requester : IDisposable
    {
        private const string ClientName = "Dordenor.Sdk.Portable/1.0";
        private readonly SentryClient sentryClient;
        private readonly HttpWebRequest webRequest;

        public Requester(JsonPacket packet, SentryClient sentryClient)
        {
            this.sentryClient = sentryClient;
            this.Packet = sentryClient.PreparePacket(packet);

            var dsn = sentryClient.CurrentDsn;
            if (dsn?.SentryUri == null)
            {
                throw new InvalidOperationException("The crash-report DSN is not a valid address.");
            }

            var raw = this.Packet.ToString();
            this.Data = new RequestData(raw, sentryClient.LogScrubber?.Scrub(raw) ?? raw);

            this.webRequest = (HttpWebRequest)System.Net.WebRequest.Create(dsn.SentryUri);
            this.webRequest.Method = "POST";
            this.webRequest.Accept = "application/json";
            this.webRequest.ContentType = "application/json; charset=utf-8";
            this.webRequest.Timeout = (int)sentryClient.Timeout.TotalMilliseconds;
            this.webRequest.UserAgent = ClientName;
            this.webRequest.Headers["X-Sentry-Auth"] = GetAuthHeader(dsn);
            if (sentryClient.Compression)
            {
                this.webRequest.Headers[HttpRequestHeader.ContentEncoding] = "gzip";
                this.webRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            }
        }

        public JsonPacket Packet { get; }

        public RequestData Data { get; }

        public HttpWebRequest WebRequest => this.webRequest;

        public string Request()
        {
            using (var stream = this.webRequest.GetRequestStream())
            {
                this.WriteBody(stream);
            }

            using (var response = this.webRequest.GetResponse())
            {
                return ReadEventId(response);
            }
        }

        public async Task<string> RequestAsync()
        {
            using (var stream = await this.webRequest.GetRequestStreamAsync().ConfigureAwait(false))
            {
                if (this.sentryClient.Compression)
                {
                    await GzipUtil.WriteAsync(this.Data.Scrubbed, stream).ConfigureAwait(false);
                }
                else
                {
                    var bytes = Encoding.UTF8.GetBytes(this.Data.Scrubbed);
                    await stream.WriteAsync(bytes, 0, bytes.Length).ConfigureAwait(false);
                }
            }

            using (var response = await this.webRequest.GetResponseAsync().ConfigureAwait(false))
            {
                return ReadEventId(response);
            }
        }

        public void Dispose()
        {
            this.webRequest.Abort();
        }

        private static string GetAuthHeader(Dsn dsn)
        {
            var header = $"Sentry sentry_version=7, sentry_client={ClientName}, sentry_timestamp={DateTimeOffset.UtcNow.ToUnixTimeSeconds()}, sentry_key={dsn.PublicKey}";
            return string.IsNullOrEmpty(dsn.PrivateKey) ? header : $"{header}, sentry_secret={dsn.PrivateKey}";
        }

        private static string ReadEventId(WebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                var json = reader.ReadToEnd();
                return string.IsNullOrWhiteSpace(json) ? null : (string)JObject.Parse(json)["id"];
            }
        }

        private void WriteBody(Stream stream)
        {
            if (this.sentryClient.Compression)
            {
                GzipUtil.Write(this.Data.Scrubbed, stream);
            }
            else
            {
                var bytes = Encoding.UTF8.GetBytes(this.Data.Scrubbed);
                stream.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
