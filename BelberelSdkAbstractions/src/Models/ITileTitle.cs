/*
 * Title, subtitle and a combined title string, all settable.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public interface ITileTitle
    {
        string Title { get; set; }

        string SubTitle { get; set; }
    
        string TitleWithSubtitle { get; set; }
    }
}
