/*
 * Holds one selectable calendar day for binding. Each setter stores a new value and calls
 * OnPropertyChanged with the property's name, but returns early when the value is unchanged.
 * Identity rests on Date alone. Equals, GetHashCode and both operators therefore treat two days
 * with the same instant as the same day, whatever their IsCurrent, IsToday or DayString values.
 */
using Dordenor.Sdk.Abstractions.Models;
using System;
using System.Collections.Generic;

namespace Belberel.Sdk.Abstractions.Models
{
    public class AvailableDayModel : BaseModel, IEquatable<AvailableDayModel>
    {
        private DateTimeOffset _date;
        public DateTimeOffset Date
        {
            get { return _date; }
            set
            {
                // The default DateTimeOffset comparer matches instants, not offsets. With 10:00
                // +00:00 stored, setting 12:00 +02:00 counts as equal, so the stored offset stays
                // and no notification is raised.
                if (EqualityComparer<DateTimeOffset>.Default.Equals(_date, value))
                {
                    return;
                }

                _date = value;
                OnPropertyChanged(nameof(Date));
            }
        }

        private bool _isCurrent;
        public bool IsCurrent
        {
            get { return _isCurrent; }
            set
            {
                if (_isCurrent == value)
                {
                    return;
                }

                _isCurrent = value;
                OnPropertyChanged(nameof(IsCurrent));
            }
        }

        private string _dayString;
        public string DayString
        {
            get { return _dayString; }
            set
            {
                if (string.Equals(_dayString, value, StringComparison.Ordinal))
                {
                    return;
                }

                _dayString = value;
                OnPropertyChanged(nameof(DayString));
            }
        }

        private bool _isToday;
        public bool IsToday
        {
            get { return _isToday; }
            set
            {
                if (_isToday == value)
                {
                    return;
                }

                _isToday = value;
                OnPropertyChanged(nameof(IsToday));
            }
        }

        public bool Equals(AvailableDayModel other)
        {
            if (other is null)
            {
                return false;
            }

            // DateTimeOffset == also compares UTC instants, so this agrees with the setter guard
            // and with the hash below.
            return Date == other.Date;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is AvailableDayModel other))
            {
                // Arguments that are not an AvailableDayModel, including null, fall back to the
                // base comparison instead of returning false here.
                return base.Equals(obj);
            }

            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Hashes only Date, matching Equals. unchecked lets the multiply wrap instead of
            // throwing on overflow.
            return unchecked(1101855577 * -1521134295
                + EqualityComparer<DateTimeOffset>.Default.GetHashCode(Date));
        }

        public static bool operator ==(AvailableDayModel first, AvailableDayModel second)
        {
            if (first is null)
            {
                // Two nulls are equal, while null against an instance is not.
                return second is null;
            }

            return first.Equals(second);
        }

        public static bool operator !=(AvailableDayModel first, AvailableDayModel second)
        {
            if (first is null)
            {
                return !(second is null);
            }

            return !first.Equals(second);
        }
    }
}
