/*
 * Describes one registered device: numeric and string identifiers, name, type as both free text
 * and a DeviceType value, operating system details, a creation date and an optional removal date.
 * Every property is a stored field behind a setter. The setter compares the incoming value with
 * the current one and calls OnPropertyChanged with its name only when they differ. No property is
 * derived from another and no setter touches a second property, so values may be assigned in any
 * order.
 */
using Dordenor.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Data;
using System;
using System.Collections.Generic;

namespace Belberel.Sdk.Abstractions.Models
{
    public class DeviceDataModel : BaseModel
    {
        private int _id;
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id == value)
                {
                    return;
                }

                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        private string _key;
        public string Key
        {
            get { return _key; }
            set
            {
                // string.Equals with Ordinal handles nulls on both sides and compares exact
                // characters. Null to null raises nothing, while "Phone" to "phone" counts as a
                // change.
                if (string.Equals(_key, value, StringComparison.Ordinal))
                {
                    return;
                }

                _key = value;
                OnPropertyChanged(nameof(Key));
            }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                {
                    return;
                }

                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// This free-text type is kept separate from DeviceType. Neither setter updates the other,
        /// so the two can disagree.
        /// </summary>
        private string _type;
        public string Type
        {
            get { return _type; }
            set
            {
                if (string.Equals(_type, value, StringComparison.Ordinal))
                {
                    return;
                }

                _type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

        private DeviceType _deviceType;
        public DeviceType DeviceType
        {
            get { return _deviceType; }
            set
            {
                if (_deviceType == value)
                {
                    return;
                }

                _deviceType = value;
                OnPropertyChanged(nameof(DeviceType));
            }
        }

        private string _operatingSystem;
        public string OperatingSystem
        {
            get { return _operatingSystem; }
            set
            {
                if (string.Equals(_operatingSystem, value, StringComparison.Ordinal))
                {
                    return;
                }

                _operatingSystem = value;
                OnPropertyChanged(nameof(OperatingSystem));
            }
        }

        private string _versionOs;
        public string VersionOs
        {
            get { return _versionOs; }
            set
            {
                if (string.Equals(_versionOs, value, StringComparison.Ordinal))
                {
                    return;
                }

                _versionOs = value;
                OnPropertyChanged(nameof(VersionOs));
            }
        }

        private string _externalId;
        public string ExternalId
        {
            get { return _externalId; }
            set
            {
                if (string.Equals(_externalId, value, StringComparison.Ordinal))
                {
                    return;
                }

                _externalId = value;
                OnPropertyChanged(nameof(ExternalId));
            }
        }

        private DateTimeOffset _createDate;
        public DateTimeOffset CreateDate
        {
            get { return _createDate; }
            set
            {
                // The default DateTimeOffset comparer matches instants. With 08:00 +00:00 stored,
                // setting 09:00 +01:00 is treated as equal, so the original offset is kept and
                // nothing is raised.
                if (EqualityComparer<DateTimeOffset>.Default.Equals(_createDate, value))
                {
                    return;
                }

                _createDate = value;
                OnPropertyChanged(nameof(CreateDate));
            }
        }

        private DateTimeOffset? _dateOfPossibleRemoval;
        public DateTimeOffset? DateOfPossibleRemoval
        {
            get { return _dateOfPossibleRemoval; }
            set
            {
                // Nullable.Equals treats two nulls as equal and a null against a date as
                // different. Two dates are compared as instants, as with CreateDate.
                if (Nullable.Equals(_dateOfPossibleRemoval, value))
                {
                    return;
                }

                _dateOfPossibleRemoval = value;
                OnPropertyChanged(nameof(DateOfPossibleRemoval));
            }
        }
    }
}
