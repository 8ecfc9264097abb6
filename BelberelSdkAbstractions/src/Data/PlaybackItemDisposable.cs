/*
 * A scheduled playlist item together with the subscription that starts it.
 */
using System;

namespace Belberel.Sdk.Abstractions.Data
{
    public class PlaybackItemDisposable
    {
        public PlaybackItemDisposable(IDisposable disposable, PlaybackItem playbackItem)
        {
            Disposable = disposable;
            PlaybackItem = playbackItem;
        }

        public IDisposable Disposable { get; }

        public PlaybackItem PlaybackItem { get; }
    }
}
