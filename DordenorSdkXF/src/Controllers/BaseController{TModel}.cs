/*
 * Adds a model and two loading flags to the controller base, and each raises PropertyChanged only
 * when its value actually changes. A fresh TModel is created in the constructor, so Model is set
 * from construction on and cannot be replaced from outside. StartDataLoad and FinishDataLoad
 * bracket a load. The first marks loading as active, shows the indicator on request and clears
 * IsLoaded; the second hides the indicator, ends loading and sets IsLoaded.
 */
using System.ComponentModel;
using Dordenor.Sdk.Abstractions.Models;

namespace Dordenor.Sdk.XF.Controllers
{
    public abstract class BaseController<TModel> : BaseController
        where TModel : BaseModel, new()
    {
        private TModel model;
        private bool isLoadingIndicatorVisible;
        private bool isDataLoadingActive;

        protected BaseController()
        {
            Model = new TModel();
        }

        public TModel Model
        {
            get => model;
            private set
            {
                if (Equals(model, value))
                {
                    return;
                }

                model = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Model)));
            }
        }

        public bool IsLoadingIndicatorVisible
        {
            get => isLoadingIndicatorVisible;
            protected set
            {
                if (isLoadingIndicatorVisible == value)
                {
                    return;
                }

                isLoadingIndicatorVisible = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsLoadingIndicatorVisible)));
            }
        }

        public bool IsDataLoadingActive
        {
            get => isDataLoadingActive;
            protected set
            {
                if (isDataLoadingActive == value)
                {
                    return;
                }

                isDataLoadingActive = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsDataLoadingActive)));
            }
        }

        /// <summary>
        /// Clearing IsLoaded also stops InitializeTimer in the base class from firing an immediate
        /// update until FinishDataLoad runs.
        /// </summary>
        protected void StartDataLoad(bool showIndicator)
        {
            IsDataLoadingActive = true;
            IsLoadingIndicatorVisible = showIndicator;
            IsLoaded = false;
        }

        protected void FinishDataLoad()
        {
            IsLoadingIndicatorVisible = false;
            IsDataLoadingActive = false;
            IsLoaded = true;
        }
    }
}
