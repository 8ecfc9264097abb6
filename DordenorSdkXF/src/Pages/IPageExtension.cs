/*
 * Navigation hints a page gives: whether it may stand on the stack more than once, whether it clears the pages below it, and its analytics name.
 */
namespace Dordenor.Sdk.XF.Pages
{
    public interface IPageExtension
    {
        bool AllowMultipleInstances { get; set; }

        bool RemoveOtherPages { get; set; }

        string AnaliticsPageName { get; set; }
    }
}
