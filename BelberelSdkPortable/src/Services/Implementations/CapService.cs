/*
 * Tracks one playback session against a remote content-access service by sending signed "ping"
 * requests and checking their signed replies. SetupCapManager must run first: it resets counters
 * and flags, stores the session and its error and progress callbacks, and sets the API address,
 * timeout and ping interval. A null session leaves the service inactive, and every handler then
 * returns at once. The play, pause and stop handlers set the event type, start or stop a
 * one-second playback clock and a repeating ping timer, then send an immediate ping. Each ping is
 * hashed with SHA-1 over its fields plus a secret key, and its reply is checked for counter order
 * and signature. Failures go to the error callback; sleep and resume only record and check a
 * deadline.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Dordenor.ContentAccessProvider.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Utils;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Contracts;
using Timer = System.Timers.Timer;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class CapService : ICapService
    {
        private readonly AppSettings appSettings;
        private readonly IBlockedAuditionOnPlayerManager blockedAuditionOnPlayerManager;
        private readonly IConnectivityService connectivityService;
        private readonly ICapApiService capApiService;
        private readonly IStringsService stringsService;
        private readonly IResponseHandler responseHandler;

        /// <summary>
        /// Repeating timer that starts a ping on each tick; its interval comes from
        /// CAPIntervalSeconds in SetupCapManager.
        /// </summary>
        private readonly Timer dtCapPingTimer;
        /// <summary>
        /// Adds one second to the session playback time on each tick while playing; pause and stop
        /// halt it.
        /// </summary>
        private readonly Timer dtTimeElapsedTimer;

        /// <summary>
        /// Seconds counted by the elapsed timer since the last SetupCapManager; sent as
        /// DurationSeconds.
        /// </summary>
        private int sessionPlaybackTimeSeconds;

        /// <summary>
        /// Raised just before each ping is sent, so the first ping carries Counter 1; pause and
        /// stop send nothing while it is still 0.
        /// </summary>
        private int capPingRequestCounter;

        /// <summary>
        /// Number of pings whose reply has been handled; each reply's counter must be greater than
        /// this.
        /// </summary>
        private int capPingResponseCounter;

        /// <summary>
        /// Set for the length of a ping; a ping asked for meanwhile, including a timer tick, is
        /// dropped rather than queued.
        /// </summary>
        private bool isPingInProgress;

        /// <summary>
        /// Once set by a bad reply, pings and timer starts are refused until SetupCapManager clears
        /// it.
        /// </summary>
        private bool hasCapErrorOccured;

        private bool isCapActive;

        /// <summary>
        /// Set by HandleSleepAsync and cleared by HandleResumeAsync; it is read and written without
        /// the lock.
        /// </summary>
        private bool isAppSleeping;

        /// <summary>
        /// Sent as the ping Status; it starts as Stop until a handler changes it.
        /// </summary>
        private EventType currentEventType = EventType.Stop;

        private CAPSessionInfo capSessionInfo;

        private Func<PlayerError, object, Task> playbackErrorHandler;

        private Func<int> progressHandler;

        /// <summary>
        /// Last PlaybackCondition received, so the concurrency error is raised only when the
        /// condition changes.
        /// </summary>
        private int previousPlaybackCondition;

        /// <summary>
        /// Deadline set on sleep; a ping made while asleep after this time becomes a stop.
        /// </summary>
        private DateTimeOffset capAppSleepPingDateTimeOffset;

        /// <summary>
        /// Fallback value; the constructor replaces it with the configured setting, whose own
        /// fallback is also 900 seconds.
        /// </summary>
        private readonly int capAppSleepPingIntervalSeconds = 900;

        /// <summary>
        /// Guards the fields behind the locked properties; each get and each set takes the lock on
        /// its own.
        /// </summary>
        private readonly object locker = new object();

        public CapService(AppSettings appSettings,
            IBlockedAuditionOnPlayerManager blockedAuditionOnPlayerManager,
            IConnectivityService connectivityService,
            ICapApiService capApiService,
            IStringsService stringsService,
            IResponseHandler responseHandler,
            ISettingsManager settingsManager)
        {
            this.appSettings = appSettings;
            this.blockedAuditionOnPlayerManager = blockedAuditionOnPlayerManager;
            this.connectivityService = connectivityService;
            this.capApiService = capApiService;

            dtCapPingTimer = new Timer();
            dtTimeElapsedTimer = new Timer();

            this.responseHandler = responseHandler;
            this.stringsService = stringsService;

            capAppSleepPingIntervalSeconds = settingsManager.GetSetting("Belberel.Player.Mobile.Config.CapAppSleepPingInterval", 900);
            // Only attaches the tick handlers and the one-second interval; neither timer runs
            // until a handler starts it.
            SetupPingTimer();
            SetupTimeElapsedTimer();
        }

        /// <summary>
        /// Static, so one permit is shared by every CapService instance and their play, pause,
        /// stop, sleep and resume handlers run one at a time.
        /// </summary>
        static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1,1);

        /// <summary>
        /// True once the current time is past the sleep deadline; before any sleep the deadline
        /// holds its default value, so this reads true.
        /// </summary>
        private bool IsCapAppSleepPingTimeExceeded
        {
            get
            {
                bool value;
                lock (locker)
                {
                    value = DateTimeOffset.Now > capAppSleepPingDateTimeOffset;
                }

                return value;
            }
        }

        private int SessionPlaybackTimeSeconds
        {
            get
            {
                int value;

                lock (locker)
                {
                    value = sessionPlaybackTimeSeconds;
                }

                return value;
            }

            set
            {
                lock (locker)
                {
                    sessionPlaybackTimeSeconds = value;
                }
            }
        }

        private int CapPingRequestCounter
        {
            get
            {
                int value;

                lock (locker)
                {
                    value = capPingRequestCounter;
                }

                return value;
            }

            set
            {
                lock (locker)
                {
                    capPingRequestCounter = value;
                }
            }
        }

        private int CapPingResponseCounter
        {
            get
            {
                int value;

                lock (locker)
                {
                    value = capPingResponseCounter;
                }

                return value;
            }

            set
            {
                lock (locker)
                {
                    capPingResponseCounter = value;
                }
            }
        }

        private bool IsPingInProgress
        {
            get
            {
                bool value;

                lock (locker)
                {
                    value = isPingInProgress;
                }

                return value;
            }

            set
            {
                lock (locker)
                {
                    isPingInProgress = value;
                }
            }
        }

        private bool HasCapErrorOccured
        {
            get
            {
                bool value;

                lock (locker)
                {
                    value = hasCapErrorOccured;
                }

                return value;
            }

            set
            {
                lock (locker)
                {
                    hasCapErrorOccured = value;
                }
            }
        }

        private bool IsCapActive
        {
            get
            {
                bool value;

                lock (locker)
                {
                    value = isCapActive;
                }

                return value;
            }

            set
            {
                lock (locker)
                {
                    isCapActive = value;
                }
            }
        }

        private EventType CurrentEventType
        {
            get
            {
                EventType value;

                lock (locker)
                {
                    value = currentEventType;
                }

                return value;
            }

            set
            {
                lock (locker)
                {
                    currentEventType = value;
                }
            }
        }

        /// <summary>
        /// Joins every format URL of every media file, in order, into one string (files with
        /// formats "a","b" and "c" give "abc"), then checks the signature with the session fields
        /// when a Cap block is present, or with the URLs alone when it is not.
        /// </summary>
        public bool VerifyAcquireContentSignature(AcquireContentResponseV2 acquireContentData)
        {
            var mediaUrls = string.Empty;

            if (acquireContentData.MediaFiles != null && acquireContentData.MediaFiles.Any())
            {
                mediaUrls = string.Concat(acquireContentData.MediaFiles.SelectMany(m => m.Formats.Select(f => f.Url)));
            }

            if (acquireContentData.Cap != null)
            {
                return VerifyAcquireContentSignatureCap(
                    mediaUrls: mediaUrls,
                    cap: acquireContentData.Cap,
                    signature: acquireContentData.Signature);
            }

            return VerifyAcquireContentSignatureNoCap(
                mediaUrls: mediaUrls,
                signature: acquireContentData.Signature);
        }

        /// <summary>
        /// Resets all per-session state, so call it before each new session; timers are stopped
        /// first so no tick uses the old session.
        /// </summary>
        public void SetupCapManager(
            CAPSessionInfo capSessionInfo,
            Func<PlayerError, object, Task> errorHandler,
            Func<int> progressHandler)
        {
            this.playbackErrorHandler = errorHandler;
            this.progressHandler = progressHandler;

            StopTimeElapsedTimer();
            StopPingTimer();

            HasCapErrorOccured = false;
            SessionPlaybackTimeSeconds = 0;
            CapPingRequestCounter = 0;
            CapPingResponseCounter = 0;
            IsPingInProgress = false;

            previousPlaybackCondition = 0;

            this.capSessionInfo = capSessionInfo;
            // With a null session, IsCapActive is false and every public handler returns before
            // touching the timers or the API.
            IsCapActive = this.capSessionInfo != null;

            if (this.capSessionInfo != null)
            {
                capApiService.CapBaseUrl = this.capSessionInfo.CAPPublicUrl;
                capApiService.CapTimeout =  TimeSpan.FromSeconds(this.capSessionInfo.CAPConnectionTimeoutSeconds);

                // Seconds become milliseconds for the timer: CAPIntervalSeconds 30 gives an
                // interval of 30000.
                dtCapPingTimer.Interval = TimeSpan.FromSeconds(this.capSessionInfo.CAPIntervalSeconds).TotalMilliseconds;
            }
        }

        /// <summary>
        /// Starts counting playback time, restarts the ping countdown so the next timed ping comes
        /// a full interval after this one, and then pings at once; the semaphore is held until the
        /// ping completes.
        /// </summary>
        public async Task HandlePlayAsync()
        {
            if (!IsCapActive)
            {
                return;
            }

            await semaphoreSlim.WaitAsync();
            CurrentEventType = EventType.Play;

            StartTimeElapsedTimer();
            StartOrRestartPingTimer();
            await CapPingAsync(
                tryNumber: 1);
            semaphoreSlim.Release();
        }

        /// <summary>
        /// Skipped until at least one ping has been sent in this session; time counting stops, but
        /// the ping timer keeps running so a paused session goes on reporting.
        /// </summary>
        public async Task HandlePauseAsync()
        {
            if (!IsCapActive || CapPingRequestCounter == 0)
            {
                return;
            }

            await semaphoreSlim.WaitAsync();
            CurrentEventType = EventType.Pause;

            StopTimeElapsedTimer();
            StartOrRestartPingTimer();
            await CapPingAsync(
                tryNumber: 1);
            semaphoreSlim.Release();
        }

        /// <summary>
        /// Stops both timers and sends one last ping with Stop status; skipped if no ping was sent
        /// since setup.
        /// </summary>
        public async Task HandleStopAsync()
        {
            if (!IsCapActive || CapPingRequestCounter == 0)
            {
                return;
            }

            await semaphoreSlim.WaitAsync();

            CurrentEventType = EventType.Stop;
            StopTimeElapsedTimer();
            StopPingTimer();

            await CapPingAsync(
                tryNumber: 1);
            semaphoreSlim.Release();
        }

        /// <summary>
        /// Only records the deadline; timers keep running while the app sleeps.
        /// </summary>
        public async Task HandleSleepAsync()
        {
            if (!IsCapActive)
            {
                return;
            }

            await semaphoreSlim.WaitAsync();

            isAppSleeping = true;
            // With the fallback of 900 seconds, the deadline is now plus 15 minutes.
            capAppSleepPingDateTimeOffset = DateTimeOffset.Now + new TimeSpan(0, 0, capAppSleepPingIntervalSeconds);

            semaphoreSlim.Release();
        }

        /// <summary>
        /// Returns a default result when CAP is inactive; otherwise it clears the sleeping flag and
        /// reports whether the sleep deadline has passed.
        /// </summary>
        public async Task<HandleResumeAppCapResult> HandleResumeAsync()
        {
            var returnVal = new HandleResumeAppCapResult();

            if (!IsCapActive)
            {
                return returnVal;
            }

            await semaphoreSlim.WaitAsync();
            isAppSleeping = false;
            returnVal.IsCapAppSleepPingTimeExceeded = IsCapAppSleepPingTimeExceeded;
            semaphoreSlim.Release();

            return returnVal;
        }

        /// <summary>
        /// The expected value is the SHA-1 of the URLs, the session settings in this order and the
        /// secret key; both sides are lowered, so hex case does not matter.
        /// </summary>
        private bool VerifyAcquireContentSignatureCap(
            string mediaUrls,
            CAPSessionInfo cap,
            string signature)
        {
            var resultSignature = CryptoUtil.GetSha1(string.Concat(mediaUrls,
                cap.CAPPublicUrl,
                cap.CAPIntervalSeconds,
                cap.CAPRetryCount,
                cap.CAPRetrySeconds,
                cap.CAPConnectionTimeoutSeconds,
                cap.SessionId,
                appSettings.CapSecretKey
            )).ToLower();

            return resultSignature == signature.ToLower();
        }

        /// <summary>
        /// The order of the concatenated fields defines the hash; the caller upper-cases the result
        /// before sending.
        /// </summary>
        private string GeneratePingRequestSignature(PingArgs args)
        {

            return CryptoUtil.GetSha1(string.Concat(
                args.SessionId,
                args.Counter,
                args.Status,
                args.DurationSeconds,
                args.ProgressSeconds,
                appSettings.CapSecretKey
            ));
        }

        /// <summary>
        /// The reply hash covers both the request and the reply counters, the playback condition
        /// and the result code, so a reply replayed for another request does not match.
        /// </summary>
        private bool VerifyPingResponseSignature(PingArgs args, PingResponse response)
        {
            var responseSignature = CryptoUtil.GetSha1(string.Concat(
                args.SessionId,
                args.Counter,
                response.Counter,
                args.Status,
                args.DurationSeconds,
                args.ProgressSeconds,
                response.PlaybackCondition,
                    response.Result.Code,
                    appSettings.CapSecretKey
            )).ToLower();

            return responseSignature == response.Signature.ToLower();
        }

        /// <summary>
        /// A ping is skipped while another is in progress, after a CAP error, or while the network
        /// is down; each skipped call returns without raising a counter.
        /// </summary>
        private async Task CapPingAsync(int tryNumber = 1)
        {
            if (IsPingInProgress || HasCapErrorOccured)
            {
                return;
            }

            if (!connectivityService.IsNetworkConnected)
            {
                return;
            }

            // A ping made while asleep past the deadline is turned into a stop, which sends the
            // final Stop ping in its place.
            if (isAppSleeping && IsCapAppSleepPingTimeExceeded && CurrentEventType != EventType.Stop)
            {
                await HandleStopAsync();
                return;
            }

            IsPingInProgress = true;
            CapPingRequestCounter += 1;

            // The progress callback is called here, so it must be set by SetupCapManager first.
            var args = new PingArgs()
            {
                Counter = CapPingRequestCounter,
                DurationSeconds = SessionPlaybackTimeSeconds,
                ProgressSeconds = progressHandler(),
                SessionId = capSessionInfo.SessionId,
                Status = CurrentEventType,
            };
            args.Signature = GeneratePingRequestSignature(args).ToUpper();

            var response = await capApiService.PingAsync(
                args: args);

            await responseHandler.HandleAsync(response,
                apiSuccessAction: () =>
                {
                    // Replies must arrive in order: after two handled pings the response counter
                    // is 2, so a reply carrying counter 2 or lower raises a sequence error and
                    // ends CAP.
                    if (response.ApiResponse.Counter <= CapPingResponseCounter)
                    {
                        HasCapErrorOccured = true;
                        playbackErrorHandler(PlayerError.CapResponseSequenceError, null);

                        return;
                    }

                    if (!VerifyPingResponseSignature(
                            args: args,
                            response: response.ApiResponse))
                    {
                        HasCapErrorOccured = true;
                        playbackErrorHandler(PlayerError.CapResponseSignatureError, null);

                        return;
                    }

                    // The concurrency error needs both a changed condition and bit 0 set: going
                    // from 0 to 3 raises it (3 & 1 = 1), while going from 0 to 2 does not.
                    if (previousPlaybackCondition != response.ApiResponse.PlaybackCondition &&
                        (response.ApiResponse.PlaybackCondition & 1) == 1)
                    {
                        playbackErrorHandler(PlayerError.CapResponsePlaybackConcurrency, null);
                    }

                    previousPlaybackCondition = response.ApiResponse.PlaybackCondition;
                },
                apiErrorAction: () =>
                {
                    // Result code 9814 maps to the max-streams error; every other API error is
                    // reported as a signature error, and neither sets HasCapErrorOccured.
                    if (response.ApiResponse.Result.Code == 9814)
                    {
                        playbackErrorHandler(PlayerError.CapMaxStreamsReachedError, null);
                    }
                    else
                    {
                        playbackErrorHandler(PlayerError.CapResponseSignatureError, null);
                    }
                    
                },
                responseErrorAction: () =>
                {
                    // A retry needs a try number below CAPRetryCount, a non-stop ping and status
                    // 800, 801 or 802; with CAPRetryCount 3, tries 1 and 2 schedule another try
                    // and try 3 reports CapNotResponding.
                    if (tryNumber < capSessionInfo.CAPRetryCount && args.Status != EventType.Stop &&
                        ((int)response.StatusCode == 802 || (int)response.StatusCode == 800 || (int)response.StatusCode == 801))
                    {
                        // The retry runs on its own task after CAPRetrySeconds, so this ping
                        // finishes without waiting for it.
                        Task.Run(async () => 
                        {
                            await Task.Delay(capSessionInfo.CAPRetrySeconds * 1000);
                            var nextTry = tryNumber + 1;
                            await CapPingAsync(
                                tryNumber: nextTry);
                        });
                    }
                    else
                    {
                        playbackErrorHandler(PlayerError.CapNotResponding, null);
                    }
                });

            // Counted after every handled reply, whatever its outcome.
            CapPingResponseCounter += 1;

            IsPingInProgress = false;
        }

        /// <summary>
        /// Without a Cap block, the expected signature is the SHA-1 of the URLs followed by the
        /// secret key, compared without regard to case.
        /// </summary>
        private bool VerifyAcquireContentSignatureNoCap(
            string mediaUrls,
            string signature)
        {
            var hash = $"{mediaUrls}{appSettings.CapSecretKey}";

            var resultSignature = CryptoUtil.GetSha1(hash);

            return resultSignature.ToLower() == signature.ToLower();
        }

        private void SetupPingTimer()
        {
            // Each tick starts a fresh first-try ping on the thread pool without taking the
            // semaphore; the in-progress flag is what stops overlapping pings.
            dtCapPingTimer.Elapsed += (s, e) =>
            {
                Task.Run(async () => {
                    await CapPingAsync(
                tryNumber: 1);
                });
            };
        }

        /// <summary>
        /// Stopping before starting resets the countdown to a full interval; after a CAP error the
        /// timer stays stopped.
        /// </summary>
        private void StartOrRestartPingTimer()
        {
            if (dtCapPingTimer == null || HasCapErrorOccured)
            {
                return;
            }

            StopPingTimer();
            dtCapPingTimer.Start();
        }

        private void StopPingTimer()
        {
            if (dtCapPingTimer == null)
            {
                return;
            }

            if (dtCapPingTimer.Enabled)
            {
                dtCapPingTimer.Stop();
            }
        }

        private void SetupTimeElapsedTimer()
        {
            // One-second ticks, so DurationSeconds equals the number of ticks while playing (90
            // ticks give 90).
            dtTimeElapsedTimer.Interval = TimeSpan.FromSeconds(1).TotalMilliseconds;
            dtTimeElapsedTimer.Elapsed += (s, e) =>
            {
                SessionPlaybackTimeSeconds += 1;
            };
        }

        /// <summary>
        /// Not started again while it is already running, or after a CAP error.
        /// </summary>
        private void StartTimeElapsedTimer()
        {
            if (dtTimeElapsedTimer == null || dtTimeElapsedTimer.Enabled || HasCapErrorOccured)
            {
                return;
            }

            dtTimeElapsedTimer.Start();
        }

        private void StopTimeElapsedTimer()
        {
            if (dtTimeElapsedTimer == null)
            {
                return;
            }

            if (dtTimeElapsedTimer.Enabled)
            {
                dtTimeElapsedTimer.Stop();
            }
        }
    }
}
