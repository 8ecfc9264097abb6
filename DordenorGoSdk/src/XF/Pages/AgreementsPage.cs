/*
 * The start-up agreements page, registered by name under the key "Agreements" that the start-up pages manager opens
 * as a modal: it lists the agreements that the user is asked for after login, each with its name, text and a switch,
 * and its accept button sends them to the backend and closes the modal, which completes the start-up step.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.XF.Pages;
using Dordenor.Sdk.XF.Services;
using Xamarin.Forms;

namespace DordenorGo.Sdk.XF.Pages
{
    public class AgreementsPage : BaseContentPage
    {
        private readonly StackLayout list = new StackLayout { Spacing = 16 };
        private List<AgreementModel> agreements = new List<AgreementModel>();

        public AgreementsPage()
        {
            AnaliticsPageName = "Agreements";
            var acceptButton = new Button { Text = ((IStringsService)Application.Current.Resources["Strings"]).Format("sdk.ok") };
            acceptButton.Clicked += async (s, e) => await AcceptAsync();
            Content = new ScrollView { Content = new StackLayout { Padding = 24, Spacing = 16, Children = { list, acceptButton } } };
            Loading = LoadAgreementsAsync();
        }

        public Task Loading { get; }

        private async Task LoadAgreementsAsync()
        {
            agreements = await GetDependency<IUserAgreementService>().GetUserAgreementsAfterLoginAsync();
            foreach (var agreement in agreements)
            {
                var toggle = new Switch { BindingContext = agreement };
                toggle.SetBinding(Switch.IsToggledProperty, nameof(AgreementModel.AgreementValue), BindingMode.TwoWay);
                list.Children.Add(new Label { Text = agreement.DefinitionName, FontAttributes = FontAttributes.Bold });
                list.Children.Add(new Label { Text = agreement.DefinitionText });
                list.Children.Add(toggle);
            }
        }

        private async Task AcceptAsync()
        {
            if (await GetDependency<IUserAgreementService>().SendUserAgreementsAsync(agreements))
            {
                await GetDependency<INavigationService>().NavigationModals.CloseModalAsync();
            }
        }
    }
}
