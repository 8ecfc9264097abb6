/*
 * Settable description, countries and original title, plus a nullable Year.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public interface IMetaDataModel
    {
        string Description { get; set; }

        string Countries { get; set; }

        string OriginalTitle { get; set; }

        int? Year { get; set; }
    }
}
