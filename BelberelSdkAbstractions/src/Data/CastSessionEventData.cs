/*
 * A cast session change as reported by the native cast session manager.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class CastSessionEventData
    {
        public CastSessionEventData(CastSessionEventType castSessionEventType, object session)
        {
            CastSessionEventType = castSessionEventType;
            Session = session;
        }

        public CastSessionEventType CastSessionEventType { get; }

        public object Session { get; }

        public int Error { get; set; }

        public int Reason { get; set; }

        public string SessionId { get; set; }

        public bool WasSuspended { get; set; }
    }
}
