/*
 * Runs keyed player events resolved from the player's lifetime scope, normally one at a time. A
 * lock-guarded CanExecute flag blocks new events while one runs. The exception is when the running
 * event reports it can be cancelled by the incoming key; its token is then cancelled and the new
 * event starts. Each run gets a fresh CancellationTokenSource. Cancellation exceptions are
 * swallowed, and other exceptions are sent to Sentry as critical.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Sdk.Portable.Sentry.Data;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PlayerEventFactory : IPlayerEventFactory
    {
        /// <summary>
        /// The player manager is taken from the Lazy on each execution rather than in the
        /// constructor.
        /// </summary>
        private readonly Lazy<IPlayerManagerService> lazyPlayerManagerService;
        private ILifetimeScope scope;
        private readonly object locker = new object();
        private IPlayerEvent currentPlayerEvent;

        private IPlayerManagerService playerManagerService;


        private bool canExecute;
        private bool CanExecute
        {
            get
            {
                bool value;
                lock (this.locker)
                {
                    value = this.canExecute;
                }
                return value;
            }
            set
            {
                lock (this.locker)
                {
                    this.canExecute = value;
                }
            }
        }

        public PlayerEventFactory(Lazy<IPlayerManagerService> lazyPlayerManagerService)
        {
            this.lazyPlayerManagerService = lazyPlayerManagerService;
            CanExecute = true;
        }

        public async Task ExecuteAsync(string eventKey)
        {
            await TryExecuteAsync<IPlayerEvent>(async playerEvent => await playerEvent.ExecutePlayerEventAsync(this.tokenSource.Token), eventKey);
        }

        public async Task ExecuteAsync<T>(string eventKey, T parameter)
        {
            await TryExecuteAsync<IPlayerEvent<T>>(async playerEvent => await playerEvent.ExecutePlayerEventAsync(this.tokenSource.Token, parameter), eventKey);
        }

        /// <summary>
        /// Replaced on each run; the finally block compares against it to tell whether a newer run
        /// has taken over.
        /// </summary>
        private CancellationTokenSource tokenSource;

        private async Task TryExecuteAsync<T>(Func<T, Task> func, string eventKey) where T : IPlayerEvent
        {
            this.playerManagerService = this.lazyPlayerManagerService.Value;

            // Nothing is executed when the player scope is not alive or the current event blocks
            // this key.
            if (!CheckExecuteConditions(eventKey)) return;

            this.scope = playerManagerService.Resolve<ILifetimeScope>();

            // A key with no registration for type T is ignored silently, leaving CanExecute
            // unchanged.
            if (this.scope.IsRegisteredWithKey<T>(eventKey))
            {
                // The flag is cleared before the event runs, so overlapping calls are either
                // rejected or cancel this run in CheckExecuteConditions.
                CanExecute = false;
                var playerEvent = this.scope.ResolveKeyed<T>(eventKey);

                this.tokenSource = new CancellationTokenSource();
                var ownTokenSource = this.tokenSource;
                try
                {
                    this.currentPlayerEvent = playerEvent;
                    await func(playerEvent);
                }
                catch (OperationCanceledException)
                {
                    //Should be swallowed
                }
                catch (Exception sendingToSentryException)
                {
                    await sendingToSentryException.SendToSentryAsync(ErrorLevel.Critical);
                }
                finally
                {
                    // If a newer run replaced the token source meanwhile, the flag belongs to that
                    // run and is left alone; only the latest run resets it.
                    if (this.tokenSource == ownTokenSource)
                    {
                        CanExecute = true;
                    }
                }
            }
        }

        private bool CheckExecuteConditions(string eventKey)
        {
            if (!this.playerManagerService.PlayerScopeIsLife)
            {
                return false;
            }

            // Example: event A is running (CanExecute false) and A.CanCancel(B) is true, so A's
            // token is cancelled, the flag is reset and B proceeds.
            if (this.currentPlayerEvent != null && !CanExecute && this.currentPlayerEvent.CanCancel(eventKey))
            {
                this.tokenSource.Cancel();
                CanExecute = true;
                return true;
            }

            // A busy factory rejects the event; even when idle, the last event run is never
            // cleared, so it can still veto the new key through CanInvokeAfter.
            if (!CanExecute || this.currentPlayerEvent != null && !this.currentPlayerEvent.CanInvokeAfter(eventKey))
            {
                return false;
            }

            return true;
        }
    }
}
