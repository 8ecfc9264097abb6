/*
 * A VOD asset as the DordenorGo backend delivers it in tiles.
 */
using Belberel.Sdk.Abstractions.DataModels;

namespace DordenorGo.Sdk.Portable.DataModels
{
    public class IgoVodDataModel : VodDataModel
    {
    }
}
