/*
 * An immutable hour and minute pair with a flag marking prime-time values. Equality, the == and !=
 * operators and the hash code all use the same three fields, so the type works as a dictionary key
 * and can be compared by value. Converters and factories move values to and from TimeSpan and the
 * local clock.
 */
using System;

namespace Belberel.Sdk.Portable.Models
{
	/// <summary>
	/// Hour minute model
	/// </summary>
	public class HourMinuteModel : IEquatable<HourMinuteModel>
	{
	    /// <summary>
	    /// Leaves every property at its default, giving 0:00 with the flag false; the properties
	    /// are get-only, so the value cannot change afterwards.
	    /// </summary>
	    public HourMinuteModel()
	    {
	        
	    }

	    public HourMinuteModel(int hour, int minute, bool isPrimeTime = false)
	    {
	        Hour = hour;
	        Minute = minute;
	        IsPrimeTime = isPrimeTime;
	    }

	    /// <summary>
	    /// Gets minutes
	    /// </summary>
		public int Minute { get; }

	    /// <summary>
	    /// Gets hours
	    /// </summary>
		public int Hour { get; }

	    /// <summary>
	    /// Determines if this time was generated from one of the primeTimeProgram
        /// used in primeTimeEpgPageData
	    /// </summary>
		public bool IsPrimeTime { get; }

        public bool Equals(HourMinuteModel other)
		{
            if (other == null)
                return false;

            // The flag takes part in equality, so 20:00 marked as prime time differs from plain
            // 20:00.
            if (Hour == other.Hour && Minute == other.Minute && IsPrimeTime == other.IsPrimeTime)
                return true;

            return false;

		}

        public override bool Equals(object obj)
        {
            var a = obj as HourMinuteModel;

            // Any object of another type, or null, falls back to reference equality and therefore
            // compares unequal.
            if (a == null)
                return base.Equals(obj);

            return Equals(a);
        }

        public static bool operator ==(HourMinuteModel first, HourMinuteModel second)
        {
            // Both operands are cast to object so that the null checks do not call this operator
            // again recursively.
            if ((object)first == null)
                return (object) second == null;

            return first.Equals(second);
        }

        public static bool operator !=(HourMinuteModel first, HourMinuteModel second)
        {
            if ((object) first == null)
                return (object)second != null;

            return !first.Equals(second);
        }

        public static HourMinuteModel FromTimeSpan(TimeSpan timeSpan, bool isPrimeTime = false)
        {
            // Only the Hours and Minutes components are kept, so days and seconds are dropped. For
            // example, 1.02:30:45 becomes 2:30.
            return new HourMinuteModel(timeSpan.Hours, timeSpan.Minutes, isPrimeTime);
        }

        public TimeSpan ToTimeSpan()
        {
            // No range check is applied, so a value built with hour 25 becomes one day and one
            // hour.
            return new TimeSpan(Hour, Minute, 0);
        }

        public override int GetHashCode()
        {
            // The hash mixes the same three fields that Equals compares, so equal instances always
            // produce the same hash.
            var hashCode = unchecked(-261384759 * -1521134295) + Minute.GetHashCode();
            hashCode = hashCode * -1521134295 + Hour.GetHashCode();
            hashCode = hashCode * -1521134295 + IsPrimeTime.GetHashCode();
            return hashCode;
        }

        public static HourMinuteModel Now
        {
            get
            {
                // Uses the device's local time, so the result follows its time zone.
                var now = DateTimeOffset.Now;

                return new HourMinuteModel(now.Hour, now.Minute, false);
            }
        }

        public static HourMinuteModel PrimeTimeNow
        {
            get
            {
                var now = DateTimeOffset.Now;

                return new HourMinuteModel(now.Hour, now.Minute, true);
            }
        }
    }
}
