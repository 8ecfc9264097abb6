/*
 * Keeps a channel's playback data and, in playlist mode, tells subscribers when each scheduled
 * item is due to start. SetupManager replaces the data, disposes the schedules made by an earlier
 * call and fills time gaps with copies of the default item. It then subscribes one timer per item
 * that starts in the future, and each timer pushes its item through OnItemReadyToPlay.
 * GetCurrentPlaybackItem reads the same data to pick what should play now.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PlaylistManager : Belberel.Sdk.Abstractions.Services.IPlaylistManager, IDisposable
    {
        /// <summary>
        /// Pairs each live subscription with its item so that all of them can be disposed together
        /// when the data changes or the manager is disposed.
        /// </summary>
        private readonly List<PlaybackItemDisposable> subscribedListOfAssets;
        private Subject<Belberel.Sdk.Abstractions.Data.PlaybackItem> onItemReadyToPlay = new Subject<Belberel.Sdk.Abstractions.Data.PlaybackItem>();

        bool disposed;

        private Belberel.Sdk.Abstractions.Data.PlaybackData playbackData;
        IObservable<long> itemsIntervalObservable;

        public PlaylistManager()
        {
            // Each subscription to this interval starts its own 500 ms timer, so an item is
            // announced on the first tick at or after its start, up to about half a second late.
            itemsIntervalObservable = Observable.Interval(TimeSpan.FromMilliseconds(500));
            subscribedListOfAssets = new List<Belberel.Sdk.Abstractions.Data.PlaybackItemDisposable>();
        }

        /// <summary>
        /// False when no data has been set, as well as when the flag is off or null.
        /// </summary>
        public bool IsVodToLiveEnabled => playbackData?.IsPlaylistModeEnabled == true;

        public IObservable<Belberel.Sdk.Abstractions.Data.PlaybackItem> OnItemReadyToPlay => onItemReadyToPlay;

        public Belberel.Sdk.Abstractions.Data.PlaybackItem DefaultPlaybackItem => playbackData?.DefaultPlaybackItem;
        
        public Belberel.Sdk.Abstractions.Data.PlaybackItem GetCurrentPlaybackItem()
        {
            if (IsVodToLiveEnabled)
            {
                var now = DateTimeOffset.Now;
                // In playlist mode the "main" item whose window contains now wins, with Start
                // inclusive and Stop exclusive, and outside every such window the default item is
                // returned. Without playlist mode the first "main" item is returned regardless of
                // time.
                return playbackData?.PlaybackItems?
                    .FirstOrDefault(p => p.Start <= now && p.Stop > now && p.RoleCodename == "main") ?? playbackData?.DefaultPlaybackItem;
            };
            
            return playbackData?.PlaybackItems?.Where(p => p.RoleCodename == "main")?.FirstOrDefault();
        }

        public void SetupManager(Belberel.Sdk.Abstractions.Data.PlaybackData playbackData)
        {
            this.playbackData = playbackData;

            // Earlier schedules are dropped before the mode check, so setting data with playlist
            // mode off also stops announcements left from previous data.
            CleanSubscribedAssetsList();

            if (!IsVodToLiveEnabled)
            {
                return;
            }
 
            // Gap filling runs before scheduling, so filler items that start in the future get
            // their own announcements too.
            this.playbackData.PlaybackItems = FillGapsInPlaybackItemsList();
            var playbackItemsToPlaySorted = this.playbackData.PlaybackItems.Where(p => p.Start > DateTimeOffset.Now);
            if (playbackItemsToPlaySorted != null && playbackItemsToPlaySorted.Any())
            {
                foreach (var item in playbackItemsToPlaySorted)
                {
                    var disposable = itemsIntervalObservable
                                             .SkipUntil(item.Start)
                                             .Take(1)
                                             .Select(x => Observable.FromAsync(async () => {
                                                 onItemReadyToPlay.OnNext(item);
                                                 await System.Threading.Tasks.Task.FromResult(0);
                                             }))
                                             .Concat()
                                             .Subscribe();

                    subscribedListOfAssets.Add(new Belberel.Sdk.Abstractions.Data.PlaybackItemDisposable(disposable, item));
                }
            }
        }

        private void CleanSubscribedAssetsList()
        {
            foreach (var sd in subscribedListOfAssets)
            {
                // A failing dispose is ignored, so the remaining subscriptions are still disposed
                // and the list is still cleared.
                try
                {
                    sd.Disposable.Dispose();
                }
                catch (Exception) { }
            }

            subscribedListOfAssets.Clear();
        }

        /// <summary>
        /// Walks the list in its given order and compares only neighbours, so it expects items
        /// sorted by start. When the next item starts after the current one stops and a default
        /// item exists, a filler covers the gap. The filler takes its tracks, role and stream URL
        /// from the default item and its DRM type from the current item. For example, items running
        /// 0–30 and 45–60 minutes get a filler from 30 to 45. With no items the result is empty.
        /// </summary>
        private List<Belberel.Sdk.Abstractions.Data.PlaybackItem> FillGapsInPlaybackItemsList()
        {
            var items = new List<Belberel.Sdk.Abstractions.Data.PlaybackItem>();
            if (playbackData.PlaybackItems != null)
            {
                for (int i = 0; i < playbackData.PlaybackItems.Count; i++)
                {
                    var item = playbackData.PlaybackItems[i];
                    var nextItem = (playbackData.PlaybackItems.Count > i + 1) ? playbackData.PlaybackItems[i + 1] : null;
                    items.Add(item);

                    if (nextItem != null && nextItem.Start > item.Stop && playbackData.DefaultPlaybackItem != null)
                    {
                        var defaultPlaybackItem = new Belberel.Sdk.Abstractions.Data.PlaybackItem()
                        {
                            DrmSystemType = item.DrmSystemType,
                            MediaTracks = playbackData.DefaultPlaybackItem.MediaTracks,
                            RoleCodename = playbackData.DefaultPlaybackItem.RoleCodename,
                            Start = item.Stop,
                            Stop = nextItem.Start,
                            StreamUrl = playbackData.DefaultPlaybackItem.StreamUrl,
                        };

                        items.Add(defaultPlaybackItem);
                    }
                }
            }

            return items;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    CleanSubscribedAssetsList();
                }
                disposed = true;
            }
        }
    }
}
