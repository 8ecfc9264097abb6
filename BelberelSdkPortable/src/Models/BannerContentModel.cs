/*
 * Holds a banner's title. The setter compares ordinally and raises a change notification only when
 * the text actually differs.
 */
using System;

namespace Belberel.Sdk.Portable.Models
{
	public class BannerContentModel : Dordenor.Sdk.Abstractions.Models.BaseTileModel, Sdk.Abstractions.Models.IBannerContentModel
	{
        string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                if (String.Equals(_title, value, StringComparison.Ordinal))
                    return;

                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }
    }
}
