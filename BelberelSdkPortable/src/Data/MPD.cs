/*
 * Root of a DASH manifest, read for its presentation type and availability start time.
 */
using System.Xml.Serialization;

namespace Belberel.Sdk.Portable.Data
{
    [XmlRoot("MPD", Namespace = "urn:mpeg:dash:schema:mpd:2011")]
    public class MPD
    {
        [XmlAttribute]
        public string type { get; set; }

        [XmlAttribute]
        public string availabilityStartTime { get; set; }
    }
}
