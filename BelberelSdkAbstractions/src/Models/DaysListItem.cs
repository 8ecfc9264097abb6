/*
 * Pairs a position with a display label for one entry of a day list. Both setters skip unchanged
 * values and otherwise call OnPropertyChanged with their own name.
 */
using Dordenor.Sdk.Abstractions.Models;
using System;

namespace Belberel.Sdk.Abstractions.Models
{
    public class DaysListItem : BaseModel
    {
        private int _index;
        public int Index
        {
            get { return _index; }
            set
            {
                if (_index == value)
                {
                    return;
                }

                _index = value;
                OnPropertyChanged(nameof(Index));
            }
        }

        private string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                // Ordinal comparison matches exact characters, so a label differing only in case
                // still counts as a change.
                if (string.Equals(_displayName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _displayName = value;
                OnPropertyChanged(nameof(DisplayName));
            }
        }
    }
}
