/*
 * The start-up agreements page that a restored user without the mandatory agreement is shown, and the data of a
 * logged backend error in its crash report, through the started app and the backend stand-in.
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
        public async Task RestoredUserWithoutTheMandatoryAgreementAcceptsItOnTheAgreementsPage()
        {
            var started = await StartedApp.Current;
            var email = $"start-agreements-{Guid.NewGuid():N}@jaldavel.example";
            using (var scope = started.Container.BeginLifetimeScope())
            {
                var userManager = scope.Resolve<IUserManager>();
                var tokenManager = scope.Resolve<ITokenManager>();
                Assert.True(await userManager.RegisterAsync(email, "secret123", null));
                tokenManager.Token = null;
                tokenManager.TokenExpirationTime = null;
                await scope.Resolve<IStartActions>().SetupAsync(new BootstrapXF());

                try
                {
                    var page = Assert.IsType<AgreementsPage>(started.FrontPage);
                    await page.Loading;
                    var views = Views(page).ToList();
                    views.OfType<Switch>().Single(s => ((AgreementModel)s.BindingContext).DefinitionRule == AgreementRule.Mandatory).IsToggled = true;
                    ((IButtonController)views.OfType<Button>().Single()).SendClicked();

                    Assert.True(await Eventually.Holds(() => started.FrontPage is CollectionPage));
                    Assert.False(userManager.UserProfile.ShowAgreementsPopup);
                }
                finally
                {
                    if (started.FrontPage is AgreementsPage)
                    {
                        await started.App.MainPage.Navigation.PopModalAsync();
                    }

                    await userManager.LogoutAsync();
                }
            }

            var stored = await AccountTests.BackendAnswerAsync(started, email, "Agreement/GetUserAgreements");
            Assert.Equal(new bool?[] { true, false }, stored["Agreements"].Select(a => (bool?)a["Value"]));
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
        }

        private static IEnumerable<Element> Views(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Views));
    }
}
