/*
 * The pages manager as the navigation systems see it: the navigation page in use, page disposal and configuration checks.
 */
using System;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Services
{
    public interface IInternalPagesManager : IPagesManager
    {
        NavigationPage NavigationPage { get; }

        void SetupNavigation(NavigationPage navigationPage);

        void DisposePage(Page page);

        void CheckPagesConfiguration(Type type);

        void CheckNavigationPage();
    }
}
