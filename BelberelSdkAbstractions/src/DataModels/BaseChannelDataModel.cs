/*
 * A channel tile identity as listed by the EPG.
 */
using Dordenor.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Abstractions.DataModels
{
    public class BaseChannelDataModel : BaseTileDataModel
    {
    }
}
