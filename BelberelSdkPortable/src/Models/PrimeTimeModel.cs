/*
 * A bindable prime-time entry with a name, a type and an HourMinuteModel time. Its setters notify
 * listeners only when a value really changes.
 */
using System;
using Dordenor.Sdk.Abstractions.Models;
using Belberel.Sdk.Portable.Models;

namespace Belberel.Sdk.Portable.Models
{
	public class PrimeTimeModel : BaseModel
	{
        private HourMinuteModel _hour;

	    public HourMinuteModel Hour
		{
		    get { return _hour; }
		    set
			{
                // Uses the value-based == of HourMinuteModel, so a new instance with the same
                // hour, minute and flag raises no event.
                if (_hour == value)
                    return;

                _hour = value;
				OnPropertyChanged(nameof(Hour));
			}
		}

        private string _name;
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

        private PrimeTimeType _type;
        public PrimeTimeType Type
        {
            get { return _type; }

            set
            {
                // Enum values compare by their underlying number.
                if (_type == value)
                    return;

                _type = value;
                OnPropertyChanged(nameof(Type));
            }
        }
	}
}
