/*
 * Base for all player events. ExecutePlayerEventAsync stores the cancellation token, builds a data
 * dictionary describing the event, logs it as an info breadcrumb and then runs the subclass
 * action. Subclasses list the keys for which CanCancel returns true and the keys for which
 * CanInvokeAfter returns false. The generic subclass adds a typed parameter that is stored before
 * execution and serialized into the breadcrumb. WaitForActionAsync lets actions await their tasks
 * while returning early once the token is cancelled.
 */
namespace Belberel.Sdk.XF.Infrastructure
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Abstractions.Services;
    using Extensions;
    using Dordenor.Sdk.Portable.Extensions;
    using Dordenor.Sdk.Portable.Sentry.Data;
    using Dordenor.Sdk.Portable.Sentry.Utilities;
    using Newtonsoft.Json;

    public abstract class BasePlayerEvent : IPlayerEvent
    {
        #region Fields

        /// <summary>
        /// Rebuilt on every execution; it becomes the breadcrumb's data.
        /// </summary>
        protected Dictionary<string, string> DataDictionary;

        protected abstract Task PlayerEventActionAsync();

        #endregion

        protected virtual IEnumerable<string> CanCancelEnumerable { get; }

        protected virtual IEnumerable<string> CantInvokeAfter { get; }

        #region Implementation of IPlayerEvent

        protected CancellationToken CancellationToken { get; private set; }

        /// <summary>
        /// These keys count only when the subclass declares a non-null CanCancelEnumerable.
        /// </summary>
        private IEnumerable<string> alwaysCanCancel => new[]
        {
            "DestroyPlayerScope",
            "OnAppPaused",
            "OnIncommingCallRing",
        };

        /// <summary>
        /// Example: with a list containing only "DisappearingAssetPage", the key "OnAppPaused"
        /// returns true; with no list, even "DestroyPlayerScope" returns false.
        /// </summary>
        public bool CanCancel(string playerEventKey)
        {
            return this.CanCancelEnumerable != null &&
                   (this.CanCancelEnumerable.Contains(playerEventKey) ||
                    this.alwaysCanCancel.Contains(playerEventKey));
        }

        /// <summary>
        /// A null list allows every key; otherwise every key except the listed ones is allowed.
        /// </summary>
        public bool CanInvokeAfter(string playerEventKey)
        {
            return this.CantInvokeAfter == null ||
                   this.CantInvokeAfter != null && !this.CantInvokeAfter.Contains(playerEventKey);
        }

        public async Task ExecutePlayerEventAsync(CancellationToken cancellationToken)
        {
            // The token must be stored before the action runs, because WaitForActionAsync reads
            // it.
            this.CancellationToken = cancellationToken;
            // The dictionary must exist before the breadcrumb is logged, since the breadcrumb
            // carries it.
            this.DeclareDataDictionary();
            this.LogSentryBreadcrumb();
            await this.PlayerEventActionAsync();
        }

        #endregion

        /// <summary>
        /// The hash identifies the event instance, so repeated runs of the same object share a
        /// value.
        /// </summary>
        protected virtual void DeclareDataDictionary()
        {
            this.DataDictionary = new Dictionary<string, string>
            {
                { "type", this.GetType().ToString() },
                { "hash", this.GetHashCode().ToString() }
            };
        }

        protected async Task WaitForActionAsync(params Task[] task)
        {
            // The tasks themselves are never cancelled. Because WhenAny's completed task is not
            // awaited, a faulted task is not rethrown here.
            await Task.WhenAny(Task.WhenAll(task), this.CancellationToken.WhenCanceled());
        }

        private void LogSentryBreadcrumb()
        {
            try
            {
                // Any exception from logging is swallowed, so a breadcrumb failure never stops the
                // event action.
                BreadcrumbUtil.LogBreadcrumb(new Breadcrumb("player.event")
                {
                    Level = BreadcrumbLevel.Info,
                    Data = this.DataDictionary
                });
            }
            catch (System.Exception)
            {
            }
        }
    }

    public abstract class BasePlayerEvent<T> : BasePlayerEvent, IPlayerEvent<T>
    {
        protected T Parameter { get; private set; }

        public async Task ExecutePlayerEventAsync(CancellationToken cancellationToken, T parameter)
        {
            // Parameter is set before the base call because DeclareDataDictionary reads it.
            this.Parameter = parameter;
            await this.ExecutePlayerEventAsync(cancellationToken);
        }

        /// <summary>
        /// A null parameter stores null under "parameter"; otherwise the value is stored as JSON.
        /// </summary>
        protected override void DeclareDataDictionary()
        {
            this.DataDictionary = new Dictionary<string, string>
            {
                { "parameter", this.Parameter != null ? JsonConvert.SerializeObject(this.Parameter) : null },
                { "type", this.GetType().ToString() },
                { "hash", this.GetHashCode().ToString() }
            };
        }

    }
}
