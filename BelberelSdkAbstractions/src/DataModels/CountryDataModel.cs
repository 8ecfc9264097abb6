/*
 * A country of production of an asset.
 */
using Dordenor.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Abstractions.DataModels
{
    public class CountryDataModel : BaseDataModel
    {
        public string Name { get; set; }
    }
}
