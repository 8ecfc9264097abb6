/*
 * The page the user sees now: the top popup, modal or stack page.
 */
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Services
{
    public interface INavigationCurrentPage
    {
        Page CurrentPage { get; }
    }
}
