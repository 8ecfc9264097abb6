/*
 * The start-up agreements page that a user without the mandatory agreement is shown at each start until accepted, and
 * the data of a logged backend error in its crash report, through the started app and the backend stand-in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Autofac;
using Belberel.Sdk.Abstractions.Models;
using Dordenor.Sdk.Abstractions.AppStart;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Sdk.XF.AppStart;
using Dordenor.Video.Agreements;
using Jaldavel.Tests.Account;
using DordenorGo.Sdk.XF.Pages;
using Xamarin.Forms;
using Xunit;

namespace Jaldavel.Tests.Start
{
    [Collection("AppStart")]
    public class AgreementsAndReportsTests
    {
        [Fact]
        public async Task RestartedUserWithoutTheMandatoryAgreementIsAskedForItUntilAccepted()
        {
            var started = await StartedApp.Current;
            var email = $"start-agreements-{Guid.NewGuid():N}@jaldavel.example";
            Assert.True(await started.Container.Resolve<IUserManager>().RegisterAsync(email, "secret123", new Dictionary<string, bool> { ["marketing"] = true }));
            try
            {
                await AnswerAgreementsAtStartAsync(started, false);
                await AnswerAgreementsAtStartAsync(started, true);
                Assert.False(started.Container.Resolve<IUserManager>().UserProfile.ShowAgreementsPopup);
            }
            finally
            {
                if (started.FrontPage is AgreementsPage)
                {
                    await started.App.MainPage.Navigation.PopModalAsync();
                }

                await started.Container.Resolve<IUserManager>().LogoutAsync();
            }

            var stored = await AccountTests.BackendAnswerAsync(started, email, "Agreement/GetUserAgreements");
            Assert.Equal(new bool?[] { true, true }, stored["Agreements"].Select(a => (bool?)a["Value"]));
        }

        [Fact]
        public async Task LoggedBackendErrorReachesTheStoreWithItsErrorCodeAndLogId()
        {
            var started = await StartedApp.Current;
            var logId = $"log-{Guid.NewGuid():N}";
            var handling = started.Container.Resolve<IErrorHandler>().HandleBackendErrorAsync("rights_unknown_code", null, logId);
            Assert.True((await Eventually.AnswerAlertAsync(handling.ContinueWith(t => t.IsCompletedSuccessfully), DialogButtonType.Negative)).Result);

            var extra = started.Backend.CrashReports.Select(r => r["extra"]).Single(e => (string)e?["Log id"] == logId);
            Assert.Equal(((int)DordenorSdkErrorCode.Unknown).ToString(), (string)extra["Error code"]);
            Assert.Equal("rights_unknown_code", (string)extra["Original code"]);
        }

        // Starts the app again with the user's saved session; the agreements page is over the first page, and its button
        // closes it with the terms' switch as given.
        private static async Task AnswerAgreementsAtStartAsync(StartedApp started, bool accepted)
        {
            await started.RestartAsync();
            var page = Assert.IsType<AgreementsPage>(started.FrontPage);
            await page.Loading;
            var views = Views(page).ToList();
            views.OfType<Switch>().Single(s => ((AgreementModel)s.BindingContext).DefinitionRule == AgreementRule.Mandatory).IsToggled = accepted;
            ((IButtonController)views.OfType<Button>().Single()).SendClicked();
            Assert.True(await Eventually.Holds(() => started.FrontPage is CollectionPage));
        }

        private static IEnumerable<Element> Views(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Views));
    }
}
