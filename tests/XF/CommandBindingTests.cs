/*
 * A button whose command is bound by name with {CommandBinding}, as XAML loads it in the started app: it gets the
 * named command, and a tap opens the FAQ address of the app's language.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Jaldavel.Tests.Start;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xunit;

namespace Jaldavel.Tests.XF
{
    [Collection("AppStart")]
    public class CommandBindingTests
    {
        [Fact]
        public async Task ButtonBoundToOpenFaqCommandOpensTheFaqOnTap()
        {
            var started = await StartedApp.Current;
            var button = new Button().LoadFromXaml("<Button xmlns=\"http://xamarin.com/schemas/2014/forms\" xmlns:sdk=\"clr-namespace:Dordenor.Sdk.XF.MarkupExtensions;assembly=Dordenor.Sdk.XF\" Command=\"{sdk:CommandBinding OpenFaqCommand}\" />");
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                ((IButtonController)button).SendClicked();
            }
            finally
            {
                Console.SetOut(console);
            }

            var language = started.Container.Resolve<ILocalizationService>().GetApplicationLanguage();
            Assert.Contains($"Uri opened: {started.Backend.BaseUrl}static/faq-{language}", output.ToString());
        }
    }
}
