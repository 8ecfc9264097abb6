/*
 * Serves as the base for full-screen pages. A ContentPageActions object, created in the
 * constructor, handles the lifecycle, back-button, dependency lookup and navigation-parameter
 * work. The page itself holds the navigation and caching flags as properties that notify on
 * change. Each setter returns early when the value is unchanged, so PropertyChanged fires only on
 * a real change. GetDependency and SetNavigationParameter need the actions object to exist.
 * Dispose releases it and sets it to null; after that, the lifecycle overrides only run the base
 * work and the back button reports handled. Equals treats two cacheable pages as one cache entry
 * when both PageKey and PageParameter match.
 */
using System;

using Autofac;

using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Pages
{
    using Dordenor.Sdk.Portable.Logging;
    using Dordenor.Sdk.XF.Utils;

    public class BaseContentPage : ContentPage, IPageExtension, IContentPage, IDisposable, ICacheablePage, IEquatable<ICacheablePage>
    {
        #region  Private Members

        private bool _allowMultipleInstances;

        private bool _removeOtherPages;

        private bool _isModal;

        private ContentPageActions _pageActions;

        private string _analiticsPageName;

        private bool _isActive;

        private bool _isCached;

        private string _pageKey;

        private object _pageParameter;

        #endregion

        #region  C'tor

        public BaseContentPage()
        {
            // This is created first so every later hook has an actions object bound to this page.
            // Because the field starts as null, this assignment raises PropertyChanged once.
            PageActions = new ContentPageActions(this);

            // The layout direction is read from DirectionUtil once, when the page is built.
            FlowDirection = DirectionUtil.FlowDirection;
        }

        #endregion

        #region IPageExtension implementation

        public bool AllowMultipleInstances
        {
            get => _allowMultipleInstances;
            set
            {
                if(_allowMultipleInstances == value)
                {
                    return;
                }
                _allowMultipleInstances = value;

                OnPropertyChanged(nameof(AllowMultipleInstances));
            }
        }

        public bool RemoveOtherPages
        {
            get => _removeOtherPages;
            set
            {
                if (_removeOtherPages == value)
                {
                    return;
                }
                _removeOtherPages = value;

                OnPropertyChanged(nameof(RemoveOtherPages));
            }
        }

        public bool IsModal
        {
            get => _isModal;
            set
            {
                if (_isModal == value)
                {
                    return;
                }
                _isModal = value;

                OnPropertyChanged(nameof(IsModal));
            }
        }

        public ContentPageActions PageActions
        {
            get => _pageActions;
            set
            {
                // The static object.Equals accepts null on either side. A value that compares
                // equal leaves the field and listeners untouched.
                if (Equals(_pageActions, value))
                {
                    return;
                }
                _pageActions = value;

                OnPropertyChanged(nameof(PageActions));
            }
        }

        public string AnaliticsPageName
        {
            get => _analiticsPageName;
            set
            {
                // The comparison is ordinal, so "Home" and "home" count as different names and the
                // second one raises a change.
                if (string.Equals(_analiticsPageName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _analiticsPageName = value;

                OnPropertyChanged(nameof(AnaliticsPageName));
            }
        }

        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive == value)
                {
                    return;
                }
                _isActive = value;

                OnPropertyChanged(nameof(IsActive));
            }
        }

        public bool IsCached
        {
            get => _isCached;
            set
            {
                if (_isCached == value)
                {
                    return;
                }
                _isCached = value;

                OnPropertyChanged(nameof(IsCached));
            }
        }

        public string PageKey
        {
            get => _pageKey; 
            set
            {
                if (string.Equals(_pageKey, value, StringComparison.Ordinal))
                {
                    return;
                }
                _pageKey = value;

                OnPropertyChanged(nameof(PageKey));
            }
        }

        public object PageParameter
        {
            get => _pageParameter;
            set
            {
                // object.Equals compares boxed values by value. Storing 5 when 5 is already held
                // raises no change.
                if (Equals(_pageParameter, value))
                {
                    return;
                }
                _pageParameter = value;

                OnPropertyChanged(nameof(PageParameter));
            }
        }

        #endregion

        #region IDisposable implementation

        public virtual void Dispose()
        {
            // The actions object is disposed before the reference is cleared, so the helpers and
            // overrides see null afterwards. A second Dispose skips the call and raises no change.
            PageActions?.DisposePage(true);
            PageActions = null;

            GC.SuppressFinalize(this);
        }

        #endregion

        #region Helper Functions

        protected TDependency GetDependency<TDependency>()
        {
            // The actions object exists only between construction and Dispose, so this must be
            // called within that window.
            Contract.Requires<ArgumentNullException>(PageActions != null, "BaseContentPage: Call base constructor before using this method!");

            // The dependency is resolved from the Autofac scope exposed by the actions object, so
            // its lifetime follows that scope.
            return PageActions.Scope.Resolve<TDependency>();
        }

        protected void SetNavigationParameter(object parameter)
        {
            Contract.Requires<ArgumentNullException>(PageActions != null, "BaseContentPage: Call base constructor before using this method!");

            PageActions?.SetNavigationParameter(parameter);
        }

        #endregion

        #region Overrides

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (PageActions != null)
            {
                // The base handler runs first, then the shared appearing work. After Dispose, only
                // the base work runs.
                await PageActions.OnAppearingAsync();
            }
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();

            if (PageActions != null)
            {
                await PageActions.OnDisappearingAsync();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // The actions object decides, using the base handler as a fallback and false for this
            // page kind; the popup base passes true. With no actions object it returns true, which
            // Xamarin.Forms treats as handled, so the back press does nothing.
            return PageActions?.OnBackButtonPressed(base.OnBackButtonPressed,false) ?? true;
        }
        #endregion

        #region Implementation of IEquatable<in ICacheablePage>

        public virtual bool Equals(ICacheablePage other)
        {
            if (other == null)
            {
                return false;
            }

            // String == compares ordinally, so two null keys match.
            bool pageKeyResult = PageKey == other.PageKey;
            // Two null parameters match, and a null here never matches a non-null there. Otherwise
            // this parameter's Equals decides: key "Detail" with boxed 7 on both sides is equal,
            // but 7 against "7" is not.
            bool pageParamResult = (other.PageParameter == null && PageParameter == null) ||
                                   (PageParameter != null && PageParameter.Equals(other.PageParameter));

            return pageKeyResult && pageParamResult;
        }
        #endregion
    }
}
