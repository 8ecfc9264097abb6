// Backend stand-in: a loopback HTTP server answering {host}v1/{Service}/{Method} from the shipped data set, and
// files/{size}.bin with that many bytes (the speed test's downloads), and media/{codename}.mpd with the title's DASH
// manifest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public class BackendServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Handlers handlers;
        private readonly Store store;

        private BackendServer(int port, string dataDir)
        {
            this.BaseUrl = $"http://127.0.0.1:{port}/";
            this.store = new Store(dataDir ?? Path.Combine(AppContext.BaseDirectory, "data"), this.BaseUrl);
            this.handlers = new Handlers(this.store);
            this.listener.Prefixes.Add(this.BaseUrl);
            this.listener.Start();
            Task.Run(this.LoopAsync);
        }

        public string BaseUrl { get; }

        // The crash-report events received so far.
        public IReadOnlyList<JObject> CrashReports
        {
            get
            {
                lock (this.store)
                {
                    return this.store.CrashReports.ToList();
                }
            }
        }

        public static BackendServer Start(int port = 0, string dataDir = null)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            return new BackendServer(port, dataDir);
        }

        public void Stop()
        {
            if (this.listener.IsListening)
            {
                this.listener.Stop();
            }
        }

        public void Dispose()
        {
            this.Stop();
            this.listener.Close();
        }

        private async Task LoopAsync()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await this.listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }

                _ = Task.Run(() => this.Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            var media = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            var file = Regex.Match(context.Request.Url.AbsolutePath, @"^/files/(\d{1,8})\.bin$");
            if (file.Success || (media.Length == 2 && media[0] == "media" && this.handlers.Manifest(media[1]) is string))
            {
                // A file of the named size, for the speed test to download; or a title's DASH manifest, as the players load it.
                var data = file.Success ? new byte[int.Parse(file.Groups[1].Value)] : Encoding.UTF8.GetBytes(this.handlers.Manifest(media[1]));
                if (file.Success)
                {
                    new Random().NextBytes(data);
                }

                context.Response.ContentType = file.Success ? "application/octet-stream" : "application/dash+xml";
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
                return;
            }

            int status = 200;
            JObject payload;
            try
            {
                var path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
                var args = ReadArgs(context.Request);
                string key = path.Length == 3 && path[0] == "api" && path[2] == "store" ? "api/store"
                    : path.Length >= 3 ? path[path.Length - 2] + "/" + path[path.Length - 1] : path[path.Length - 1];
                payload = this.handlers.Handle(key, args, context.Request.RemoteEndPoint.Address.ToString());
                if (payload == null)
                {
                    // no such endpoint: 404 with an empty body, as a web server answers it
                    status = 404;
                }
            }
            catch (ApiException ex)
            {
                payload = Handlers.Error(ex.Code, ex.Codename, ex.Message);
            }
            catch (Exception ex)
            {
                status = 500;
                payload = Handlers.Error(500, "internal_error", ex.Message);
            }

            try
            {
                var bytes = payload == null ? Array.Empty<byte>() : Encoding.UTF8.GetBytes(payload.ToString(Formatting.None));
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // the client went away
            }
        }

        private static JObject ReadArgs(HttpListenerRequest request)
        {
            var args = new JObject();
            if (request.HasEntityBody)
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    var body = reader.ReadToEnd();
                    if (!string.IsNullOrWhiteSpace(body) && JToken.Parse(body) is JObject obj)
                    {
                        args = obj;
                    }
                }
            }

            foreach (string name in request.QueryString.AllKeys)
            {
                if (name == null)
                {
                    continue;
                }

                var parts = name.Split('.');
                var target = args;
                for (int i = 0; i < parts.Length - 1; i++)
                {
                    target = (JObject)(target[parts[i]] ?? (target[parts[i]] = new JObject()));
                }

                target[parts[parts.Length - 1]] = request.QueryString[name];
            }

            return args;
        }
    }

    internal class ApiException : Exception
    {
        public ApiException(int code, string codename, string message) : base(message)
        {
            this.Code = code;
            this.Codename = codename;
        }

        public int Code { get; }

        public string Codename { get; }
    }
}
