/*
 * A category an asset belongs to.
 */
using Dordenor.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Abstractions.DataModels
{
    public class CategoryDataModel : BaseDataModel
    {
        public string Name { get; set; }
    }
}
