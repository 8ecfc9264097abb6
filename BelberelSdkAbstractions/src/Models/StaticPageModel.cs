/*
 * Observable description of a static page: its address, title and codename, each raising
 * OnPropertyChanged only when the new value differs.
 */
using System;
using Dordenor.Sdk.Abstractions.Models;
using JetBrains.Annotations;

namespace Belberel.Sdk.Abstractions.Models
{
    public class StaticPageModel : BaseModel
    {
        private Uri uri;
        private string title;
        private string codename;

        [CanBeNull]
        public Uri Uri
        {
            get => uri;
            set
            {
                // Uses object.Equals, which defers to Uri's own equality; a distinct Uri object
                // that Uri reports as equal does not replace the stored one and raises no event.
                if (Equals(uri, value))
                {
                    return;
                }

                uri = value;
                OnPropertyChanged(nameof(Uri));
            }
        }

        [CanBeNull]
        public string Title
        {
            get => title;
            set
            {
                // Ordinal, null-safe comparison, so null and an empty title count as different.
                if (string.Equals(title, value))
                {
                    return;
                }

                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        [CanBeNull]
        public string Codename
        {
            get => codename;
            set
            {
                if (string.Equals(codename, value))
                {
                    return;
                }

                codename = value;
                OnPropertyChanged(nameof(Codename));
            }
        }
    }
}
