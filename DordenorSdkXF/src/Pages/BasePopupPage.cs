/*
 * Serves as the base for pop-up dialogs, mirroring the full-screen base on top of the popup
 * plugin's page type. A ContentPageActions object created in the constructor takes the appearing,
 * disappearing and back-button calls and supplies the Autofac scope used by GetDependency. The
 * flag, name, key and parameter properties only notify when their value really changes. Dispose
 * disposes and clears the actions object, after which the helpers fail their check and the back
 * button reports handled. Cache lookups match a popup to an entry by PageKey together with
 * PageParameter.
 */
using System;

using Autofac;

using Rg.Plugins.Popup.Pages;

namespace Dordenor.Sdk.XF.Pages
{
    using Dordenor.Sdk.Portable.Logging;
    using Dordenor.Sdk.XF.Utils;

    public class BasePopupPage : PopupPage, IPageExtension, IContentPage, IDisposable, ICacheablePage, IEquatable<ICacheablePage>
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

        public BasePopupPage()
        {
            // Assigning through the property makes PageActions non-null before any lifecycle call.
            // It also raises one PropertyChanged, since the field starts as null.
            PageActions = new ContentPageActions(this);

            // The flow direction is copied from DirectionUtil at construction.
            FlowDirection = DirectionUtil.FlowDirection;
        }

        #endregion

        #region IPageExtension implementation

        public bool AllowMultipleInstances
        {
            get => _allowMultipleInstances;
            set
            {
                if (_allowMultipleInstances == value)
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
                // object.Equals tolerates null on either side. Reassigning the same instance is a
                // no-op.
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
                // The comparison is ordinal and case-sensitive, and null equals null, so clearing
                // an already null name raises nothing.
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

        #endregion

        #region IDisposable implementation

        public virtual void Dispose()
        {
            // The actions object is disposed first, then the reference is cleared. Calling Dispose
            // again finds null and does nothing further.
            PageActions?.DisposePage(true);
            PageActions = null;

            GC.SuppressFinalize(this);
        }

        #endregion

        #region Caching mechanism implementation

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
                // Ordinal equality means "Edit" and "edit" are distinct keys and produce distinct
                // cache matches.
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
                // Equal boxed values, such as two Guid values holding the same bits, count as
                // unchanged.
                if (Equals(_pageParameter, value))
                {
                    return;
                }

                _pageParameter = value;

                OnPropertyChanged(nameof(PageParameter));
            }
        }
        #endregion

        #region Helper Functions

        protected TDependency GetDependency<TDependency>()
        {
            // The guard holds only after the base constructor has run and before Dispose.
            Contract.Requires<ArgumentNullException>(PageActions != null, "BasePopupPage: Call base constructor before using this method!");

            // Resolution goes through the scope held by the actions object, so the registrations
            // and lifetimes of that scope apply.
            return PageActions.Scope.Resolve<TDependency>();
        }

        protected void SetNavigationParameter(object parameter)
        {
            Contract.Requires<ArgumentNullException>(PageActions != null, "BasePopupPage: Call base constructor before using this method!");

            PageActions?.SetNavigationParameter(parameter);
        }

        #endregion

        #region Overrides

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (PageActions != null)
            {
                // The base handler runs before the shared async work. The awaited work finishes
                // after OnAppearing has already returned to the caller.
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
            // The actions object receives the base handler and true for this popup kind, where the
            // full-screen base passes false. When it is null, true marks the press as handled.
            return  PageActions?.OnBackButtonPressed(base.OnBackButtonPressed,true) ?? true;
        }

        #endregion

        #region Implementation of IEquatable<in ICacheablePage>

        public virtual bool Equals(ICacheablePage other)
        {
            if (other == null)
            {
                return false;
            }

            // The keys are compared with string ==, which is ordinal and treats two nulls as
            // equal.
            var pageKeyResult = PageKey == other.PageKey;
            // This only succeeds when both parameters are null or this one's Equals accepts the
            // other. A key "Pick" with parameters "a" and "a" matches, while a null against "a"
            // does not.
            var pageParamResult = (other.PageParameter == null && PageParameter == null) ||
                                  (PageParameter != null && PageParameter.Equals(other.PageParameter));

            return pageKeyResult && pageParamResult;
        }

        #endregion
    }
}
