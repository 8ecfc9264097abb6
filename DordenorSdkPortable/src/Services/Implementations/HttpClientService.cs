/*
 * Sends JSON requests to the backend through one HttpClient and records most outcomes on an
 * ApiResponseWrapper instead of throwing. SetApiBaseUrl must run before relative target URLs are
 * used. DoPostAsync, DoGetAsync and DoSendRequestAsync build or take an HttpRequestMessage and
 * pass it to PerformRequestAsync, which checks connectivity, calls SendMessageAsync and maps
 * failures to RequestStatusCode values with localized messages. SendMessageAsync adds headers,
 * leaves Sentry breadcrumbs around the call and deserializes the body. Failures are reported to
 * Sentry with the query string removed from the URI. A cancellation requested through the caller's
 * own token is rethrown rather than wrapped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Dordenor.Common;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Exceptions;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.Portable.Sentry.Data;
using Newtonsoft.Json;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class HttpClientService : IHttpClientService, IDisposable
    {
        private readonly IStringsService stringsService;
        private readonly IConnectionStateManager connectionStateManager;
        private readonly HttpClient httpClient;
        private readonly JsonSerializerSettings defaultJsonSerializerSettings;
		private readonly IUnknownErrorManager unknownErrorManager;
        private readonly ISentryClient sentryClient;
        private readonly ILocalizationService localizationService;
        /// <summary>
        /// Both hold the last values passed to SetApiBaseUrl; apiVersion keeps the trailing slash
        /// that method appends and is what ApiVersion returns.
        /// </summary>
        private string apiBaseUrl = string.Empty;
        private string apiVersion = string.Empty;
        private bool disposed;

        public HttpClientService(ILifetimeScope scope, IStringsService stringsService, IConnectionStateManager connectionStateManager, IUnknownErrorManager unknownErrorManager, ISentryClient sentryClient, ILocalizationService localizationService)
        {
            this.stringsService = stringsService;
            this.connectionStateManager = connectionStateManager;
            this.unknownErrorManager = unknownErrorManager;
            this.sentryClient = sentryClient;
            this.localizationService = localizationService;

            defaultJsonSerializerSettings = new StandardJsonSerializerSettings();

            // A handler registered in the container is used when present, with GZip decompression
            // switched on. Passing false means disposing this HttpClient does not dispose the
            // resolved handler. Without a registered handler, HttpClient creates its own default
            // one.
            var handler = scope.ResolveOptional<HttpClientHandler>();

            if (handler != null)
            {
                handler.AutomaticDecompression = DecompressionMethods.GZip;
                this.httpClient = new HttpClient(handler, false);
            }
            else
            {
                this.httpClient = new HttpClient();
            }

            // Default headers apply to every request: JSON is the only accepted media type, gzip
            // is advertised and UTF-8 is requested.
            this.httpClient.DefaultRequestHeaders.Accept.Clear();
            this.httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            this.httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip", 1.0));
            this.httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Accept-Charset", "UTF-8");
        }

        /// <summary>
        /// Combines host and version into HttpClient.BaseAddress so relative TargetUrl values
        /// resolve under the version path. The slash matters because relative resolution drops a
        /// last segment that has no trailing slash. For example, version v1 becomes v1/, and a
        /// target of users then resolves to host/v1/users rather than host/users. A null or
        /// relative apiBaseUrl makes the Uri constructor throw, and a null apiVersion fails at
        /// EndsWith.
        /// </summary>
        public void SetApiBaseUrl(string apiBaseUrl, string apiVersion)
        {
            this.apiBaseUrl = apiBaseUrl;
            this.apiVersion = apiVersion;

            Uri baseUri = new Uri(this.apiBaseUrl);
            if (!this.apiVersion.EndsWith("/"))
            {
                this.apiVersion += "/";
            }

            this.httpClient.BaseAddress = new Uri(baseUri, this.apiVersion);
        }

        /// <summary>
        /// Applies to every later request on the shared client. When the timeout elapses,
        /// HttpClient cancels the send; PerformRequestAsync reports this as a timeout only when the
        /// caller passed a token.
        /// </summary>
        public void SetTimeout(TimeSpan timeout)
        {
            this.httpClient.Timeout = timeout;
        }

        /// <summary>
        /// Serializes the args into a UTF-8 JSON body, using the request's serializer or a default
        /// ApiDataSerializer. The message and its content are disposed once PerformRequestAsync
        /// returns.
        /// </summary>
        public async Task<ApiResponseWrapper<TOut>> DoPostAsync<TArgs, TOut>(ApiRequestData<TArgs> requestData) where TOut : ServiceResponse
        {
            requestData.CancellationToken?.ThrowIfCancellationRequested();
            using (HttpRequestMessage reqMsg = new HttpRequestMessage(HttpMethod.Post, requestData.TargetUrl))
            {
                var dataSerializer = requestData.DataSerializer ?? new ApiDataSerializer();
                reqMsg.Content = new StringContent(dataSerializer.ToPost(requestData.ApiRequestArgs), Encoding.UTF8, "application/json");
                using (reqMsg.Content)
                {
                    return await this.PerformRequestAsync<TOut>(reqMsg, requestData.RequestId, requestData.AllowRepeat, requestData.JsonSerializerSettings, requestData.CancellationToken).ConfigureAwait(false);
                }
            }
        }

        public async Task<ApiResponseWrapper<TOut>> DoGetAsync<TArgs, TOut>(ApiRequestData<TArgs> requestData) where TOut : ServiceResponse
        {
            requestData.CancellationToken?.ThrowIfCancellationRequested();
            // Example: TargetUrl items with serialized args a=1 gives items?a=1. A serializer
            // result already starting with ? is appended as is, and a blank result leaves the URL
            // untouched.
            string requestArgString = (requestData.DataSerializer ?? new ApiDataSerializer()).ToGet(requestData.ApiRequestArgs, requestData.PropertiesMap, requestData.SerializerFuncs);
            string targetUrl = requestData.TargetUrl;
            if (!string.IsNullOrWhiteSpace(requestArgString))
            {
                targetUrl = $"{targetUrl}{(requestArgString.StartsWith("?") ? "" : "?")}{requestArgString}";
            }

            using (HttpRequestMessage reqMsg = new HttpRequestMessage(HttpMethod.Get, targetUrl))
            {
                return await this.PerformRequestAsync<TOut>(reqMsg, requestData.RequestId, requestData.AllowRepeat, requestData.JsonSerializerSettings, requestData.CancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// This overload passes no serializer settings, so a successful body is parsed with the
        /// default settings. This method does not dispose reqMsg.
        /// </summary>
        public async Task<ApiResponseWrapper<TOut>> DoSendRequestAsync<TOut>(HttpRequestMessage reqMsg, Guid requestId, bool allowRepeat, CancellationToken? cancellationToken = null) where TOut : ServiceResponse
        {
            cancellationToken?.ThrowIfCancellationRequested();
            return await this.PerformRequestAsync<TOut>(reqMsg, requestId, allowRepeat, null, cancellationToken).ConfigureAwait(false);
        }

        public async Task<ApiResponseWrapper<TOut>> DoSendRequestAsync<TOut>(HttpRequestMessage reqMsg, Guid requestId, bool allowRepeat, JsonSerializerSettings jsonSerializerSettings, CancellationToken? cancellationToken = null) where TOut : ServiceResponse
        {
            cancellationToken?.ThrowIfCancellationRequested();
            return await this.PerformRequestAsync<TOut>(reqMsg, requestId, allowRepeat, jsonSerializerSettings, cancellationToken).ConfigureAwait(false);
        }

        public string ApiBaseUrl => this.apiBaseUrl;

        public string ApiVersion => this.apiVersion;

        /// <summary>
        /// Builds the wrapper first so InputRequestMessage, AllowRepeat and the serializer settings
        /// are on it whatever the outcome. Failures inside the try are recorded on resp instead of
        /// thrown, except an OperationCanceledException whose caller token is cancelled.
        /// </summary>
        private async Task<ApiResponseWrapper<TOut>> PerformRequestAsync<TOut>(HttpRequestMessage requestMessage, Guid requestId, bool allowRepeat, JsonSerializerSettings jsonSerializerSettings, CancellationToken? cancellationToken = null) where TOut : ServiceResponse
        {
            cancellationToken?.ThrowIfCancellationRequested();
            ApiResponseWrapper<TOut> resp = new ApiResponseWrapper<TOut>
            {
                InputRequestMessage = requestMessage,
                AllowRepeat = allowRepeat,
                JsonSerializerSettings = jsonSerializerSettings
            };

            try
            {
                // Checked before sending, so an offline device fails fast with NoNetworkConnection
                // and produces no breadcrumb or Sentry event.
                CheckInternetConnection();
                // The local source only supplies a token when the caller gave none. Nothing in
                // this class cancels it, so such a request ends by completion, failure or the
                // HttpClient timeout.
                using (CancellationTokenSource cancellationTokenSource = new CancellationTokenSource())
                {
                    await this.SendMessageAsync(cancellationTokenSource, resp, requestMessage, requestId, jsonSerializerSettings, cancellationToken).ConfigureAwait(false);
                    cancellationToken?.ThrowIfCancellationRequested();
                }
                // Only after a send that did not throw is the POST body read back into
                // RequestStringContent on the wrapper.
                if (requestMessage.Method == HttpMethod.Post && requestMessage.Content != null)
                {
                    resp.RequestStringContent = await requestMessage.Content.ReadAsStringAsync();
                }
            }
            catch (OperationCanceledException)
            {
                // With no caller token, any cancellation, including the HttpClient timeout, stays
                // OperationCancelled. With a cancelled caller token the exception is rethrown.
                // With a caller token that was not cancelled, the cancellation came from elsewhere
                // and is reported as a timeout.
                resp.StatusCode = RequestStatusCode.OperationCancelled;
                resp.StatusErrorMessage = stringsService.Format("sdk.operationCancelledException");
                if (cancellationToken.HasValue)
                {
                    if (cancellationToken.Value.IsCancellationRequested)
                    {
                        throw;
                    }

                    resp.StatusCode = RequestStatusCode.TimeoutException;
                    resp.StatusErrorMessage = stringsService.Format("sdk.timeoutException");
                }
            }
            catch (ObjectDisposedException)
            {
                // Recorded without a message and without a Sentry report.
                resp.StatusCode = RequestStatusCode.ObjectDisposed;
            }
            catch (TimeoutException tex)
            {
                resp.StatusCode = RequestStatusCode.TimeoutException;
                resp.StatusErrorMessage = stringsService.Format("sdk.timeoutException");
                await LogSentryAsync(tex, requestMessage, ErrorLevel.Warning).ConfigureAwait(false);
            }
            catch (WebException wex)
            {
                resp.StatusCode = RequestStatusCode.WebException;
                resp.StatusErrorMessage = stringsService.Format("sdk.webException");
                await LogSentryAsync(wex, requestMessage, ErrorLevel.Warning).ConfigureAwait(false);
            }
            catch (JsonSerializationException jsEx)
            {
                // Parse failures on the success path land here and are logged at Error level, with
                // no StatusErrorMessage set; parse failures of an error body are swallowed inside
                // SendMessageAsync instead.
                resp.StatusCode = RequestStatusCode.JsonParsingError;
                await LogSentryAsync(jsEx, requestMessage, ErrorLevel.Error).ConfigureAwait(false);
            }
            catch (NoConnectionException)
            {
                resp.StatusCode = RequestStatusCode.NoNetworkConnection;
                resp.StatusErrorMessage = stringsService.Format("sdk.noInternetConnection");
            }
            catch (Exception ex)
            {
	            // Anything unclassified is handed to IUnknownErrorManager to fill in resp, then
	            // reported to Sentry as a warning.
	            await this.unknownErrorManager.HandleAsync<TOut>(ex, resp).ConfigureAwait(false);
                await LogSentryAsync(ex, requestMessage, ErrorLevel.Warning).ConfigureAwait(false);
            }

            return resp;
        }

        private async Task SendMessageAsync<TOut>(CancellationTokenSource cancellationTokenSource, ApiResponseWrapper<TOut> resp, HttpRequestMessage requestMessage, Guid requestId, JsonSerializerSettings jsonSerializerSettings, CancellationToken? taskCancellationToken = null) where TOut : ServiceResponse
        {
            taskCancellationToken?.ThrowIfCancellationRequested();
            // Used only as the uuid that pairs the request and response breadcrumbs of one call.
            int rand = new Random().Next(10000000);
            // Added to each message, so every request asks for ISO dates and sends the app
            // language in lower case.
            requestMessage.Headers.Add("X-Api-Date-Format", "iso");
            requestMessage.Headers.Add("X-Api-Resource-Language-Context", localizationService.GetApplicationLanguage().ToLower());
            await LogBreadcrumbBeforeRequestAsync(requestMessage, rand).ConfigureAwait(false);
            taskCancellationToken?.ThrowIfCancellationRequested();

            // Stopped in finally so a throwing send does not leave it running; the elapsed time is
            // used only in the response breadcrumb.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            HttpResponseMessage responseMessage;
            try
            {
                // The caller's token takes precedence when present; otherwise the local source's
                // token is used.
                responseMessage = await this.httpClient.SendAsync(requestMessage, taskCancellationToken ?? cancellationTokenSource.Token).ConfigureAwait(false);
            }
            finally
            {
                stopwatch.Stop();
            }
            using (responseMessage)
            {
                taskCancellationToken?.ThrowIfCancellationRequested();
                TimeSpan duration = stopwatch.Elapsed;
                LogBreadcrumbAfterRequest(requestMessage, responseMessage, rand, duration);

                // Headers and HTTP status are copied before any parsing, so they are kept even if
                // parsing fails later.
                resp.ResponseHeaders = responseMessage.Headers;
                resp.HttpStatusCode = responseMessage.StatusCode;

                if (responseMessage.IsSuccessStatusCode)
                {
                    var responseStringContent = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                    // Caller-supplied settings are used here, defaults otherwise. StatusCode is
                    // not set on this success path and stays as ApiResponseWrapper initialises it.
                    resp.ApiResponse = JsonConvert.DeserializeObject<TOut>(responseStringContent, jsonSerializerSettings ?? this.defaultJsonSerializerSettings);
                    taskCancellationToken?.ThrowIfCancellationRequested();
                    // A 2xx reply whose Result reports failure is still returned as a normal
                    // response; it is only logged to Sentry as a BackendApiException carrying the
                    // backend code and message codename.
                    if (resp.ApiResponse != null && resp.ApiResponse.Result != null && !resp.ApiResponse.Result.Success)
                    {
                        await LogSentryAsync(new BackendApiException(resp.ApiResponse.Result.Code, resp.ApiResponse.Result.MessageCodename), requestMessage, ErrorLevel.Warning).ConfigureAwait(false);
                        taskCancellationToken?.ThrowIfCancellationRequested();
                    }
                    return;
                }

                // For a non-2xx reply, a generic message for the HTTP code is set first. It is
                // replaced by the body's Result.DisplayMessage when one parses. A 404 with an
                // empty body keeps the generic message, and any read or parse failure is ignored
                // so the generic message remains. The body is parsed with the default settings,
                // not the caller's.
                resp.StatusCode = RequestStatusCode.ServerHttpError;
                resp.StatusErrorMessage = HttpErrorTranslator.GetErrorMsgForHttpCode(resp.HttpStatusCode, stringsService);

                try
                {
                    var responseStringContent = await responseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                    resp.ApiResponse = JsonConvert.DeserializeObject<TOut>(responseStringContent, this.defaultJsonSerializerSettings);
                    if ((resp.HttpStatusCode != HttpStatusCode.NotFound || !string.IsNullOrWhiteSpace(responseStringContent)) && resp.ApiResponse?.Result != null && !string.IsNullOrWhiteSpace(resp.ApiResponse.Result.DisplayMessage))
                    {
                        resp.StatusErrorMessage = resp.ApiResponse.Result.DisplayMessage;
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        private void CheckInternetConnection()
        {
            if (!this.connectionStateManager.IsConnectedToInternet)
            {
                throw new NoConnectionException();
            }
        }

        /// <summary>
        /// Attaches the method and URI to exception.Data before sending. The query is cut off, so
        /// path?id=5 becomes path, while a URI ending in a bare ? is kept whole. Data.Add throws on
        /// a key already present, so an exception logged twice fails here and is not sent again.
        /// Every failure is swallowed, so logging cannot change the request's outcome.
        /// </summary>
        private async Task LogSentryAsync(Exception exception, HttpRequestMessage requestMessage, ErrorLevel errorLevel)
        {
            if (exception != null && requestMessage != null)
            {
                try
                {
                    int queryIndex = requestMessage.RequestUri.AbsoluteUri.IndexOf('?');
                    exception.Data.Add("Request method", requestMessage.Method.Method);
                    exception.Data.Add("Request URI", (queryIndex >= 0 && queryIndex < requestMessage.RequestUri.AbsoluteUri.Length - 1) ? requestMessage.RequestUri.AbsoluteUri.Substring(0, queryIndex) : requestMessage.RequestUri.AbsoluteUri);
                    await exception.SendToSentryAsync(errorLevel).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    // ignore any error when send errors to sentry
                }
            }
        }

        /// <summary>
        /// The breadcrumb carries the uuid, the full URL including its query, the method and, for
        /// POST, the request body; any failure building or adding it is swallowed.
        /// </summary>
        private async Task LogBreadcrumbBeforeRequestAsync(HttpRequestMessage requestMessage, int rand)
        {
            if (requestMessage != null)
            {
                try
                {
                    Breadcrumb httpBreadcrumb = new Breadcrumb("network.request", BreadcrumbType.Http)
                    {
                        Level = BreadcrumbLevel.Info,
                        Message = "Network request - Request Message",
                        Data = new Dictionary<string, string>
                        {
                            { "uuid", rand.ToString() },
                            { "url", requestMessage.RequestUri.ToString() },
                            { "method", requestMessage.Method.Method }
                        }
                    };
                    if (requestMessage.Content != null && requestMessage.Method == HttpMethod.Post)
                    {
                        httpBreadcrumb.Data.Add("content", await requestMessage.Content.ReadAsStringAsync());
                    }
                    this.sentryClient.AddTrail(httpBreadcrumb);
                }
                catch (Exception)
                {
                    // ignore this exception (just try add to breadcrumb)
                }
            }
        }

        /// <summary>
        /// Written only once a response has arrived, with status, reason phrase and elapsed time
        /// under the same uuid as the request breadcrumb.
        /// </summary>
        private void LogBreadcrumbAfterRequest(HttpRequestMessage requestMessage, HttpResponseMessage responseMessage, int rand, TimeSpan duration)
        {
            if (requestMessage != null && responseMessage != null)
            {
                try
                {
                    Breadcrumb httpBreadcrumb = new Breadcrumb("network.response", BreadcrumbType.Http)
                    {
                        Level = BreadcrumbLevel.Info,
                        Message = "Network request - Response Message",
                        Data = new Dictionary<string, string>
                        {
                            { "uuid", rand.ToString() },
                            { "url", requestMessage.RequestUri.ToString() },
                            { "method", requestMessage.Method.Method },
                            { "status_code", responseMessage.StatusCode.ToString() },
                            { "reason", responseMessage.ReasonPhrase },
                            { "duration", duration.ToString() }
                        }
                    };
                    this.sentryClient.AddTrail(httpBreadcrumb);
                }
                catch (Exception)
                {
                    // ignore this exception (just try add to breadcrumb)
                }
            }
        }
        
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeated calls return at once. Clean runs only when disposing is true, which is the case
        /// for the public Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
	        if (this.disposed)
	        {
		        return;
	        }
			
            if (disposing)
            {
                this.Clean();
            }
            
            this.disposed = true;
        }
        
        /// <summary>
        /// Override point for subclasses; an override that skips the base call leaves the
        /// HttpClient undisposed.
        /// </summary>
        protected virtual void Clean()
        {
            this.httpClient.Dispose();
        }
    }
}
