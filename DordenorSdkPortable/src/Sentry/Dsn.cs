/*
 * Reads a crash-report DSN (scheme://public:secret@host[:port]/[path/]project) into its keys, project and store endpoint. A DSN that does not parse leaves every part null.
 */
using System;

namespace Dordenor.Sdk.Portable.Sentry
{
    public class Dsn
    {
        public Dsn(string dsn)
        {
            if (!Uri.TryCreate(dsn?.Trim(), UriKind.Absolute, out var uri) || string.IsNullOrEmpty(uri.UserInfo))
            {
                return;
            }

            var path = uri.AbsolutePath.TrimEnd('/');
            var lastSlash = path.LastIndexOf('/');
            var keys = uri.UserInfo.Split(':');

            this.Uri = uri;
            this.PublicKey = Uri.UnescapeDataString(keys[0]);
            this.PrivateKey = keys.Length > 1 ? Uri.UnescapeDataString(keys[1]) : null;
            this.ProjectID = path.Substring(lastSlash + 1);
            this.SentryUri = new Uri($"{uri.Scheme}://{uri.Authority}{path.Substring(0, lastSlash + 1)}api/{this.ProjectID}/store/");
        }

        public Uri Uri { get; }

        public string PublicKey { get; }

        public string PrivateKey { get; }

        public string ProjectID { get; }

        public Uri SentryUri { get; }

        public override string ToString() => this.Uri?.ToString() ?? string.Empty;
    }
}
