/*
 * A tile of an asset list.
 */
using Belberel.Sdk.Abstractions.Models;

namespace DordenorGo.Sdk.Portable.Models
{
    public class IgoListTileModel : AssetModel
    {
    }
}
