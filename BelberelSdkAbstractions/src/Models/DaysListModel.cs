/*
 * Wraps a ThreadSafeObservableCollection of DaysListItem entries as one bindable property that
 * starts as an empty collection.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Models
{
    public class DaysListModel : BaseModel
    {
        private ThreadSafeObservableCollection<DaysListItem> _days;
        public ThreadSafeObservableCollection<DaysListItem> Days
        {
            get { return _days; }
            set
            {
                // Only replacing the whole collection goes through this setter. Adding or removing
                // items inside it raises no Days notification here.
                if (Equals(_days, value))
                {
                    return;
                }

                _days = value;
                OnPropertyChanged(nameof(Days));
            }
        }

        public DaysListModel()
        {
            Days = new ThreadSafeObservableCollection<DaysListItem>();
        }
    }
}
