/*
 * Holds the text and enabled state of one input field for binding. Each setter ignores a value
 * equal to the current one and otherwise calls OnPropertyChanged with its own name.
 */
using Dordenor.Sdk.Abstractions.Models;
using System;

namespace Belberel.Sdk.Abstractions.Models
{
    public class InputFieldModel : BaseModel
    {
        private string _text;
        public string Text
        {
            get { return _text; }
            set
            {
                // Ordinal comparison treats two nulls as equal, but null against any string is a
                // change.
                if (string.Equals(_text, value, StringComparison.Ordinal))
                {
                    return;
                }

                _text = value;
                OnPropertyChanged(nameof(Text));
            }
        }

        private bool _isEnabled;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled == value)
                {
                    return;
                }

                _isEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }
    }
}
