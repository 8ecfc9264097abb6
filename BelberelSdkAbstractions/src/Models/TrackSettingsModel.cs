/*
 * The tracks offered for one track kind and the index of the chosen one.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Models
{
    public class TrackSettingsModel : BaseModel
    {
        private ThreadSafeObservableCollection<TrackModel> tracks;
        private int selectedTrackIndex;

        public ThreadSafeObservableCollection<TrackModel> Tracks
        {
            get => tracks;
            set
            {
                if (Equals(tracks, value))
                {
                    return;
                }

                tracks = value;
                OnPropertyChanged(nameof(Tracks));
            }
        }

        public int SelectedTrackIndex
        {
            get => selectedTrackIndex;
            set
            {
                if (selectedTrackIndex == value)
                {
                    return;
                }

                selectedTrackIndex = value;
                OnPropertyChanged(nameof(SelectedTrackIndex));
            }
        }
    }
}
