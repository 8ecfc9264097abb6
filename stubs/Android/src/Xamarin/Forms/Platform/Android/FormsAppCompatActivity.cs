// Stand-in for Xamarin.Forms.Platform.Android (FormsAppCompatActivity): loads the Application headless, drives its
// start, sleep and resume, hands a VIEW intent's link to it, gives the pages shown (main page and modals) and their
// views their renderers in the window and lays them out at its size, sends appearing to the page in front and reports
// it on the console.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity
    {
        readonly HashSet<Page> watched = new HashSet<Page>();
        readonly List<Page> shown = new List<Page>();
        readonly List<Page> rendered = new List<Page>();
        Application application;
        Page root;
        Page leaf;
        bool sleeping;

        public static int ToolbarResource { get; set; }

        public static int TabLayoutResource { get; set; }

        // The pages that came to the front, in order, as the console reports them.
        public IReadOnlyList<Page> PagesShown => this.shown;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            Application.Current = application;
            application.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    this.ShowFront();
                }
            };
            application.ModalPushed += (s, e) => this.ShowFront();
            application.ModalPopped += (s, e) => this.ShowFront();
            application.SendStart();
            this.ShowFront();
            this.CheckForAppLink(this.Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            this.CheckForAppLink(intent);
        }

        public override void OnConfigurationChanged(global::Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            this.Layout();
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (this.application != null && !this.sleeping)
            {
                this.sleeping = true;
                this.application.SendSleep();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (this.application != null && this.sleeping)
            {
                this.sleeping = false;
                this.application.SendResume();
            }
        }

        void CheckForAppLink(Intent intent)
        {
            if (intent?.Action == Intent.ActionView && !string.IsNullOrWhiteSpace(intent.DataString))
            {
                this.application?.SendOnAppLinkRequestReceived(new Uri(intent.DataString));
            }
        }

        void ShowFront()
        {
            this.Render();
            this.Layout();
            var newRoot = this.application.NavigationProxy.ModalStack.LastOrDefault() ?? this.application.MainPage;
            var newLeaf = newRoot;
            while (newLeaf != null)
            {
                this.Watch(newLeaf);
                var inner = newLeaf is FlyoutPage flyout ? flyout.Detail : (newLeaf as IPageContainer<Page>)?.CurrentPage;
                if (inner == null)
                {
                    break;
                }

                newLeaf = inner;
            }

            if (newRoot == this.root && newLeaf == this.leaf)
            {
                return;
            }

            (newRoot == this.root ? this.leaf : this.root)?.SendDisappearing();
            this.root = newRoot;
            this.leaf = newLeaf;
            newRoot?.SendAppearing();
            newLeaf?.SendAppearing();
            if (newLeaf != null)
            {
                this.shown.Add(newLeaf);
                Console.WriteLine("Page shown: " + newLeaf.GetType().Name);
            }
        }

        // The main page and the modals have their renderers in the window.
        void Render()
        {
            var roots = new[] { this.application.MainPage }.Concat(this.application.NavigationProxy.ModalStack).Where(p => p != null).ToList();
            foreach (var page in this.rendered.Except(roots).ToList())
            {
                this.rendered.Remove(page);
                Platform.DisposeRenderer(page);
            }

            foreach (var page in roots.Except(this.rendered).ToList())
            {
                this.rendered.Add(page);
                Platform.AddRenderer(page, (global::Android.Views.ViewGroup)this.Window.DecorView);
            }
        }

        // Lays the pages in the window out at its size in device-independent units, turned with the orientation, less the
        // status bar that it shows, as the platform's layout pass does.
        void Layout()
        {
            var metrics = global::Android.Content.Res.Resources.System.DisplayMetrics;
            var frame = new global::Android.Graphics.Rect();
            this.Window.DecorView.GetWindowVisibleDisplayFrame(frame);
            var landscape = this.Resources.Configuration.Orientation == global::Android.Content.Res.Orientation.Landscape;
            var width = landscape ? metrics.HeightPixels : metrics.WidthPixels;
            var height = (landscape ? metrics.WidthPixels : metrics.HeightPixels) - frame.Top;
            foreach (var page in this.rendered)
            {
                page.Layout(new Rectangle(0, 0, width / metrics.Density, height / metrics.Density));
            }
        }

        void Watch(Page page)
        {
            if (!this.watched.Add(page))
            {
                return;
            }

            if (page is NavigationPage navigationPage)
            {
                navigationPage.Pushed += (s, e) => this.ShowFront();
                navigationPage.Popped += (s, e) => this.ShowFront();
                navigationPage.PoppedToRoot += (s, e) => this.ShowFront();
            }
            else if (page is FlyoutPage || page is IPageContainer<Page>)
            {
                page.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(FlyoutPage.Detail) || e.PropertyName == "CurrentPage")
                    {
                        this.ShowFront();
                    }
                };
            }
        }
    }
}
