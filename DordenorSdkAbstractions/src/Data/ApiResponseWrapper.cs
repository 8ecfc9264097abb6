/*
 * The outcome of one API call: the SDK status, the HTTP status and headers, the backend answer and the request it came from.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace Dordenor.Sdk.Abstractions.Data
{
    public class ApiResponseWrapper<T>
    {
        public RequestStatusCode StatusCode { get; set; }

        public string StatusErrorMessage { get; set; }

        public HttpStatusCode HttpStatusCode { get; set; }

        public T ApiResponse { get; set; }

        public HttpResponseHeaders ResponseHeaders { get; set; }

        public string RequestStringContent { get; set; }

        public HttpRequestMessage InputRequestMessage { get; set; }

        public bool AllowRepeat { get; set; }

        public JsonSerializerSettings JsonSerializerSettings { get; set; }
    }
}
