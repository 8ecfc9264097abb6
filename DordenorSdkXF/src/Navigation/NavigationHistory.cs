/*
 * One navigation step: the page shown before it and the page it leads to.
 */
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Navigation
{
    public class NavigationHistory
    {
        public NavigationHistory(Page previousPage, Page nextPage)
        {
            PreviousPage = previousPage;
            NextPage = nextPage;
        }

        public Page PreviousPage { get; }

        public Page NextPage { get; }
    }
}
