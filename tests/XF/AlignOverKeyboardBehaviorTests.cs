/*
 * AlignOverKeyboardBehavior in the started app: when the soft keyboard comes up, its view moves up by the height that
 * the keyboard service reports, and back down when the keyboard goes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Views.InputMethods;
using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.XF.Behaviors;
using Jaldavel.Tests.Start;
using Xamarin.Forms;
using Xunit;

namespace Jaldavel.Tests.XF
{
    [Collection("AppStart")]
    public class AlignOverKeyboardBehaviorTests
    {
        [Fact]
        public async Task MovesItsViewByTheKeyboardHeight()
        {
            var started = await StartedApp.Current;
            var heights = new List<double>();
            started.Container.Resolve<IKeyboardService>().OnKeyboardHeightChanged += (s, e) => heights.Add(e.KeyboardHeight);
            var view = new BoxView();
            view.Behaviors.Add(new AlignOverKeyboardBehavior());
            var keyboard = (InputMethodManager)started.Activity.GetSystemService(Context.InputMethodService);

            keyboard.ShowSoftInput(started.Activity.Window.DecorView, ShowFlags.Implicit);
            try
            {
                Assert.True(await Eventually.Holds(() => heights.Count == 1 && heights[0] > 0 && view.TranslationY == -heights[0]));
            }
            finally
            {
                keyboard.HideSoftInputFromWindow(null, HideSoftInputFlags.None);
            }

            Assert.True(await Eventually.Holds(() => view.TranslationY == 0));
            view.Behaviors.Clear();
        }
    }
}
