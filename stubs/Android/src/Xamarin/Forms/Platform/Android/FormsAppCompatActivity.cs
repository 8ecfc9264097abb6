// Stand-in for Xamarin.Forms.Platform.Android (FormsAppCompatActivity): loads the Application headless, drives its
// start, sleep and resume, sends appearing to the page in front and reports it on the console.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity
    {
        readonly HashSet<Page> watched = new HashSet<Page>();
        readonly List<Page> shown = new List<Page>();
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

        void ShowFront()
        {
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
