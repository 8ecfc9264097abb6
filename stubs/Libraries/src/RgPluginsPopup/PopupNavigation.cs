// Stands in for Rg.Plugins.Popup's PopupNavigation: the static way to the in-memory popup stack.
using System.Collections.Generic;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static PopupStackNavigation Instance { get; } = new PopupStackNavigation();

        public static IReadOnlyList<PopupPage> PopupStack => Instance.PopupStack;
    }
}
