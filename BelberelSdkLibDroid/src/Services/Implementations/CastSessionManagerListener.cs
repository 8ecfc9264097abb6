/*
 * Relays Cast session lifecycle callbacks into a single Rx stream. Each callback wraps its session
 * in a CastSessionEventData tagged with the matching event type and pushes it to subscribers. The
 * one extra argument the callback receives (error code, suspension reason, session id or resume
 * flag) is set on the event. Disposing completes and releases the subject, which ends the stream
 * for existing subscribers.
 */
namespace Belberel.Sdk.Lib.Droid.Services.Implementations
{
    using System;
    using System.Reactive.Subjects;

    using Android.Gms.Cast.Framework;

    using Belberel.Sdk.Abstractions.Data;

    public class CastSessionManagerListener : Java.Lang.Object, ICastSessionManagerListener
    {
        /// <summary>
        /// A plain Subject has no replay, so a subscriber sees only events raised after it
        /// subscribes.
        /// </summary>
        private Subject<CastSessionEventData> onCastSessionUpdated = new Subject<CastSessionEventData>();

        private bool disposed = false;

        /// <summary>
        /// Exposed as IObservable, so callers can subscribe but cannot push events. After disposal
        /// the field is cleared and this returns null.
        /// </summary>
        public IObservable<CastSessionEventData> OnCastSessionUpdated => this.onCastSessionUpdated;

        public void OnSessionEnded(Java.Lang.Object session, int error)
        {
            this.onCastSessionUpdated.OnNext(new CastSessionEventData(CastSessionEventType.OnSessionEnded, session) { Error = error });
        }

        public void OnSessionEnding(Java.Lang.Object session)
        {
            this.onCastSessionUpdated.OnNext(new CastSessionEventData(CastSessionEventType.OnSessionEnding, session));
        }

        public void OnSessionResumed(Java.Lang.Object session, bool wasSuspended)
        {
            this.onCastSessionUpdated.OnNext(new CastSessionEventData(CastSessionEventType.OnSessionResumed, session) { WasSuspended = wasSuspended });
        }

        public void OnSessionResumeFailed(Java.Lang.Object session, int error)
        {
            this.onCastSessionUpdated.OnNext(new CastSessionEventData(CastSessionEventType.OnSessionResumeFailed, session) { Error = error });
        }

        public void OnSessionResuming(Java.Lang.Object session, string sessionId)
        {
            this.onCastSessionUpdated.OnNext(new CastSessionEventData(CastSessionEventType.OnSessionResuming, session) { SessionId = sessionId });
        }

        public void OnSessionStarted(Java.Lang.Object session, string sessionId)
        {
            this.onCastSessionUpdated.OnNext(new CastSessionEventData(CastSessionEventType.OnSessionStarted, session) { SessionId = sessionId });
        }

        public void OnSessionStartFailed(Java.Lang.Object session, int error)
        {
            this.onCastSessionUpdated.OnNext(new CastSessionEventData(CastSessionEventType.OnSessionStartFailed, session) { Error = error });
        }

        public void OnSessionStarting(Java.Lang.Object session)
        {
            this.onCastSessionUpdated.OnNext(new CastSessionEventData(CastSessionEventType.OnSessionStarting, session));
        }

        public void OnSessionSuspended(Java.Lang.Object session, int reason)
        {
            this.onCastSessionUpdated.OnNext(new CastSessionEventData(CastSessionEventType.OnSessionSuspended, session) { Reason = reason });
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls complete the subject only once, while base
            // disposal still runs every time.
            if (!this.disposed)
            {
                // The subject is released only on explicit disposal, not on the finalizer path.
                if(disposing)
                {
                    // OnCompleted must run before Dispose so that subscribers get a completion
                    // signal. A disposed subject would throw instead of notifying them.
                    this.onCastSessionUpdated?.OnCompleted();
                    this.onCastSessionUpdated?.Dispose();
                    this.onCastSessionUpdated = null;
                }

                this.disposed = true;
            }

            base.Dispose(disposing);
        }

    }
}
