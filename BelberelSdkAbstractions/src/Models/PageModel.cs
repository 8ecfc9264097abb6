/*
 * Pairs a page key with a NavigationModel. Two pages are equal when their navigation Ids match,
 * whatever their PageKey or AutoPlay.
 */
using Dordenor.Sdk.Abstractions.Models;
using System;

namespace Belberel.Sdk.Abstractions.Models
{
    public class PageModel : BaseModel
    {
        public PageModel(string pageKey, NavigationModel navigationModel)
        {
            PageKey = pageKey;
            NavigationModel = navigationModel;
        }

        private string _pageKey;
        public string PageKey
        {
            get { return _pageKey; }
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

        private NavigationModel _navigationModel;
        public NavigationModel NavigationModel
        {
            get { return _navigationModel; }
            set
            {
                // object.Equals defers to NavigationModel's Id-based Equals. Assigning another
                // model with the same Id but a different AutoPlay keeps the old instance and
                // raises nothing.
                if (Equals(_navigationModel, value))
                {
                    return;
                }

                _navigationModel = value;
                OnPropertyChanged(nameof(NavigationModel));
            }
        }

        public override bool Equals(object obj)
        {
            return obj is PageModel model &&
                   model.NavigationModel.Id == NavigationModel.Id;
        }

        public override int GetHashCode()
        {
            // A null NavigationModel or a null Id hashes to 0.
            object id = NavigationModel?.Id;
            return id == null ? 0 : id.GetHashCode();
        }
    }
}
