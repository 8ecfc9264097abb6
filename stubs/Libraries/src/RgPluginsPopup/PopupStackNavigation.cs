// Stands in for the popup navigation instance of Rg.Plugins.Popup: an in-memory popup stack that sends each popup its appearing and disappearing calls.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Services
{
    public class PopupStackNavigation
    {
        private readonly List<PopupPage> popupStack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => this.popupStack;

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            this.popupStack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            var page = this.popupStack.LastOrDefault();
            if (page != null)
            {
                this.popupStack.Remove(page);
                page.SendDisappearing();
            }

            return Task.CompletedTask;
        }

        public async Task PopAllAsync(bool animate = true)
        {
            while (this.popupStack.Count > 0)
            {
                await this.PopAsync(animate);
            }
        }
    }
}
