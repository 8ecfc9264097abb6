/*
 * The body a Requester sends: the packet's JSON as built and as passed through the client's log scrubber.
 */
namespace Dordenor.Sdk.Portable.Sentry
{
    public class RequestData
    {
        internal RequestData(string raw, string scrubbed)
        {
            this.Raw = raw;
            this.Scrubbed = scrubbed;
        }

        public string Raw { get; }

        public string Scrubbed { get; }
    }
}
