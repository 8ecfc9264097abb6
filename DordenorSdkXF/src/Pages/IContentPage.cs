/*
 * A page whose lifecycle runs through ContentPageActions and that knows whether it is active or shown as a modal.
 */
namespace Dordenor.Sdk.XF.Pages
{
    public interface IContentPage
    {
        bool IsModal { get; set; }

        bool IsActive { get; set; }

        ContentPageActions PageActions { get; }
    }
}
