/*
 * Models one hour slot on the TV guide timeline: its display text, its hour and minute, and
 * whether it is the current time or selected. Selection also drives a derived opacity. Every
 * setter skips notification when the value is unchanged.
 */
namespace Belberel.Sdk.XF.Models
{
    using Dordenor.Sdk.Abstractions.Models;
    using Belberel.Sdk.Portable.Models;

    public class TvGuideHourModel : BaseModel
    {
        /// <summary>
        /// Display text of the hour, kept separate from HourMinuteModel.
        /// </summary>
        private string stringHour;
        private HourMinuteModel hourMinuteModel;
        private bool isCurrentTime;
        private bool isSelected;

        public string StringHour
        {
            get => this.stringHour;
            set
            {
                if (string.Equals(this.stringHour, value))
                {
                    return;
                }

                this.stringHour = value;
                this.OnPropertyChanged(PropertyChangeArgs.StringHour);
            }
        }

        public HourMinuteModel HourMinuteModel
        {
            get => this.hourMinuteModel;
            set
            {
                // object.Equals matches two nulls or the same reference, and otherwise uses
                // HourMinuteModel's own Equals.
                if (Equals(this.hourMinuteModel, value))
                {
                    return;
                }

                this.hourMinuteModel = value;
                this.OnPropertyChanged(PropertyChangeArgs.HourMinuteModel);
            }
        }

        public bool IsCurrentTime
        {
            get => this.isCurrentTime;
            set
            {
                // Only a real change notifies.
                if (this.isCurrentTime == value)
                {
                    return;
                }

                this.isCurrentTime = value;
                this.OnPropertyChanged(PropertyChangeArgs.IsCurrentTime);
            }
        }

        public bool IsSelected
        {
            get => this.isSelected;
            set
            {
                if (this.isSelected == value)
                {
                    return;
                }

                this.isSelected = value;
                // BoxOpacity is derived from IsSelected, so it is notified as well or bindings to
                // it would keep showing the old opacity.
                this.OnPropertyChanged(PropertyChangeArgs.BoxOpacity);
                this.OnPropertyChanged(PropertyChangeArgs.IsSelected);
            }
        }

        /// <summary>
        /// Selected gives 1; unselected gives 0.54. For example, setting IsSelected to false
        /// changes BoxOpacity from 1 to 0.54.
        /// </summary>
        public double BoxOpacity => this.IsSelected ? 1 : 0.54;
    }
}
