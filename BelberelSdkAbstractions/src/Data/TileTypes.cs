/*
 * Which tile layout shows the tiles of one backend type.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class TileTypes
    {
        public string BackendType { get; set; }

        public string LayoutKind { get; set; }
    }
}
