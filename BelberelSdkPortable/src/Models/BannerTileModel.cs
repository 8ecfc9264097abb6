/*
 * A bindable tile model holding all the data a banner needs: texts, links, image size, button
 * state, age rating and a time window. Every setter follows one pattern: it returns early when the
 * new value equals the stored one, and otherwise stores it and raises PropertyChanged with the
 * property's name. No property validates or clamps its value, and no property is derived from
 * another.
 */
using System;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Portable.Models
{
	public class BannerTileModel : Dordenor.Sdk.Abstractions.Models.BaseTileModel, Sdk.Abstractions.Models.IBannerTileModel
    {
        int? _ageRating;
        public int? AgeRating
        {
            get { return _ageRating; }
            set
            {
                // Nullable.Equals treats two nulls as equal, so assigning null to a null rating
                // raises no event, while changing from null to 0 does.
                if (Nullable.Equals(_ageRating, value))
                    return;

                _ageRating = value;
                OnPropertyChanged(nameof(AgeRating));
            }
        }

        string _assetDateDescription;
        public string AssetDateDescription
        {
            get { return _assetDateDescription; }
            set
            {
                // Ordinal comparison counts any difference in case or character as a change. For
                // example, "today" replaced by "Today" raises an event.
                if (String.Equals(_assetDateDescription, value, StringComparison.Ordinal))
                    return;

                _assetDateDescription = value;
                OnPropertyChanged(nameof(AssetDateDescription));
            }
        }

        string _channelName;
        public string ChannelName
        {
            get { return _channelName; }
            set
            {
                if (String.Equals(_channelName, value, StringComparison.Ordinal))
                    return;

                _channelName = value;
                OnPropertyChanged(nameof(ChannelName));
            }
        }

        /// <summary>
        /// Starts as a fresh BannerContentModel, so Content is non-null until someone assigns null.
        /// </summary>
        IBannerContentModel _content = new BannerContentModel();
        public IBannerContentModel Content
        {
            get { return _content; }
            set
            {
                // The static object.Equals handles null on either side before calling the instance
                // Equals. Changes made inside the content object raise events on that object, not
                // on this tile.
                if (Equals(_content, value))
                    return;

                _content = value;
                OnPropertyChanged(nameof(Content));
            }
        }

        string _categoryCodename;
        public string CategoryCodename
        {
            get { return _categoryCodename; }
            set
            {
                if (String.Equals(_categoryCodename, value, StringComparison.Ordinal))
                    return;

                _categoryCodename = value;
                OnPropertyChanged(nameof(CategoryCodename));
            }
        }

        string _productCodename;
        public string ProductCodename
        {
            get { return _productCodename; }
            set
            {
                if (String.Equals(_productCodename, value, StringComparison.Ordinal))
                    return;

                _productCodename = value;
                OnPropertyChanged(nameof(ProductCodename));
            }
        }

        string _genre;
        public string Genre
        {
            get { return _genre; }
            set
            {
                if (String.Equals(_genre, value, StringComparison.Ordinal))
                    return;

                _genre = value;
                OnPropertyChanged(nameof(Genre));
            }
        }

        /// <summary>
        /// Stored exactly as given. Two URLs that differ only in case are treated as different and
        /// raise an event.
        /// </summary>
        string _imageUrl;
        public string ImageUrl
        {
            get { return _imageUrl; }
            set
            {
                if (String.Equals(_imageUrl, value, StringComparison.Ordinal))
                    return;

                _imageUrl = value;
                OnPropertyChanged(nameof(ImageUrl));
            }
        }

        string _linkUrl;
        public string LinkUrl
        {
            get { return _linkUrl; }
            set
            {
                if (String.Equals(_linkUrl, value, StringComparison.Ordinal))
                    return;

                _linkUrl = value;
                OnPropertyChanged(nameof(LinkUrl));
            }
        }

        string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                if (String.Equals(_name, value, StringComparison.Ordinal))
                    return;

                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        bool _showHeader;
        public bool ShowHeader
        {
            get { return _showHeader; }
            set
            {
                // Plain bool comparison means only a real flip from false to true, or back,
                // notifies listeners.
                if (_showHeader == value)
                    return;

                _showHeader = value;
                OnPropertyChanged(nameof(ShowHeader));
            }

        }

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

        string _text;
        public string Text
        {
            get { return _text; }
            set
            {
                if (String.Equals(_text, value, StringComparison.Ordinal))
                    return;

                _text = value;
                OnPropertyChanged(nameof(Text));
            }
        }

        bool _isGradientVisible;
        public bool IsGradientVisible
        {
            get { return _isGradientVisible; }
            set
            {
                if (_isGradientVisible == value)
                    return;

                _isGradientVisible = value;
                OnPropertyChanged(nameof(IsGradientVisible));
            }
        }

        bool _isButtonEnabled;
        public bool IsButtonEnabled
        {
            get { return _isButtonEnabled; }
            set
            {
                if (_isButtonEnabled == value)
                    return;

                _isButtonEnabled = value;
                OnPropertyChanged(nameof(IsButtonEnabled));
            }
        }

        string _buttonText;
        public string ButtonText
        {
            get { return _buttonText; }
            set
            {
                if (String.Equals(_buttonText, value, StringComparison.Ordinal))
                    return;

                _buttonText = value;
                OnPropertyChanged(nameof(ButtonText));
            }
        }

        string _buttonUrl;
        public string ButtonUrl
        {
            get { return _buttonUrl; }
            set
            {
                if (String.Equals(_buttonUrl, value, StringComparison.Ordinal))
                    return;

                _buttonUrl = value;
                OnPropertyChanged(nameof(ButtonUrl));
            }
        }

        /// <summary>
        /// Any string is accepted here; nothing in this class checks it against the banner layout
        /// names.
        /// </summary>
        string _template;
        public string Template
        {
            get { return _template; }
            set
            {
                if (String.Equals(_template, value, StringComparison.Ordinal))
                    return;

                _template = value;
                OnPropertyChanged(nameof(Template));
            }
        }

        double _imageWidth;
        public double ImageWidth
        {
            get { return _imageWidth; }
            set
            {
                // Double equality means NaN never equals itself, so assigning NaN raises an event
                // every time, even when NaN is already stored.
                if (_imageWidth == value)
                    return;

                _imageWidth = value;
                OnPropertyChanged(nameof(ImageWidth));
            }
        }

        double _imageHeight;
        public double ImageHeight
        {
            get { return _imageHeight; }
            set
            {
                if (_imageHeight == value)
                    return;

                _imageHeight = value;
                OnPropertyChanged(nameof(ImageHeight));
            }
        }

        double _progress;
        public double Progress
        {
            get { return _progress; }
            set
            {
                // No range is enforced, so values below 0 or above 1 are stored and published as
                // given.
                if (_progress == value)
                    return;

                _progress = value;
                OnPropertyChanged(nameof(Progress));
            }
        }

        DateTimeOffset? _start;
        public DateTimeOffset? Start
        {
            get { return _start; }
            set
            {
                // DateTimeOffset equality compares the instant and ignores the offset. For
                // example, replacing 12:00+01:00 with 11:00+00:00 raises no event and keeps the
                // old offset.
                if (Nullable.Equals(_start, value))
                    return;

                _start = value;
                OnPropertyChanged(nameof(Start));
            }
        }

        DateTimeOffset? _stop;
        public DateTimeOffset? Stop
        {
            get { return _stop; }
            set
            {
                // Stop is not checked against Start, so a window that ends before it begins is
                // stored as given.
                if (Nullable.Equals(_stop, value))
                    return;

                _stop = value;
                OnPropertyChanged(nameof(Stop));
            }
        }
    }
}
