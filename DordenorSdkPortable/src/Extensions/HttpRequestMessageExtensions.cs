/*
 * Clones an HTTP request so it can be resent with a new token. The token value is rewritten in the
 * URI of GET requests or in the string body of POST requests. Headers and properties are then
 * copied onto a new HttpRequestMessage. If the rewrite throws, the error is reported to Sentry as
 * a warning and the unchanged URI or body is used.
 */
using System;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace Dordenor.Sdk.Portable.Extensions
{
    public static class HttpRequestMessageExtensions
    {
        /// <summary>
        /// Matches "Token" in any case, plus optional word characters, then any run of quotes,
        /// colons, equals signs or backslashes, then a GUID-shaped hex value. Group 1 keeps the
        /// name and separators, so only the GUID is swapped. For example, "token=" followed by a
        /// GUID becomes "token=" followed by the new token.
        /// </summary>
        private static readonly Regex tokenRegex = new Regex(@"(Token(\w*)?["":=\\]*)([0-9a-f]{8}[-]([0-9a-f]{4}[-]){3}[0-9a-f]{12}?)", RegexOptions.IgnoreCase);

        public static HttpRequestMessage CreateCopy(this HttpRequestMessage inputRequest, string requestStringContent, string currentToken)
        {
            // Other methods, and POST requests with blank body text, keep the original URI and
            // content, so the copy shares the same HttpContent instance.
            HttpContent httpContent = inputRequest.Content;
            Uri requestUri = inputRequest.RequestUri;

            if (inputRequest.Method == HttpMethod.Get)
            {
                requestUri = UpdateTokenInRequestUri(requestUri, currentToken);
            }
            else if (inputRequest.Method == HttpMethod.Post && !String.IsNullOrWhiteSpace(requestStringContent))
            {
                httpContent = UpdateTokenInHttpContent(requestStringContent, currentToken);
                if (inputRequest.Content != null)
                {
                    // Clearing drops the default Content-Type that StringContent sets, so the
                    // original content headers replace it. Content-Length is skipped because the
                    // rewritten body can differ in length.
                    httpContent.Headers.Clear();
                    foreach (var header in inputRequest.Content.Headers)
                    {
                        if (!String.Equals(header.Key, "Content-Length", StringComparison.OrdinalIgnoreCase))
                        {
                            httpContent.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                }
            }

            HttpRequestMessage clone = new HttpRequestMessage
            {
                Content = httpContent,
                Method = inputRequest.Method,
                RequestUri = requestUri,
                Version = inputRequest.Version
            };
            foreach (var prop in inputRequest.Headers)
            {
                // Request headers and properties are added entry by entry onto the fresh message.
                clone.Headers.Add(prop.Key, prop.Value);
            }
            foreach (var prop in inputRequest.Properties)
            {
                clone.Properties.Add(prop.Key, prop.Value);
            }
            return clone;
        }

        private static Uri UpdateTokenInRequestUri(Uri requestUri, string currentToken)
        {
            try
            {
                string sRequestUri = requestUri.ToString();
                sRequestUri = tokenRegex.Replace(sRequestUri, "${1}" + currentToken);
                requestUri = new Uri(sRequestUri);
            }
            catch (Exception ex)
            {
                ex.SendToSentry(Sentry.Data.ErrorLevel.Warning);
            }
            return requestUri;
        }

        private static HttpContent UpdateTokenInHttpContent(string requestStringContent, string currentToken)
        {
            try
            {
                requestStringContent = tokenRegex.Replace(requestStringContent, "${1}" + currentToken);
            }
            catch (Exception ex)
            {
                ex.SendToSentry(Sentry.Data.ErrorLevel.Warning);
            }
            return new StringContent(requestStringContent);
        }
    }
}
