/*
 * Base for controllers that expose bindable state and refresh themselves on a timer. Once the host
 * calls InitializeTimer through IBaseControllerInternal, the System.Timers.Timer runs
 * UpdaterCommand every timerInterval seconds, but only while the connectivity service reports a
 * network connection. StartTimer and StopTimer resume and pause the timer. Disposal cancels
 * OnBackCancellationToken, so running work can stop via CheckIfActionIsInterrupted, and then stops
 * and disposes the timer.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Timers;
using System.Windows.Input;
using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;
using Timer = System.Timers.Timer;

namespace Dordenor.Sdk.XF.Controllers
{
    public abstract class BaseController : INotifyPropertyChanged, IBaseControllerInternal, IDisposable
    {
        protected readonly Timer timer;
        protected bool disposed;
        /// <summary>
        /// Refresh period in seconds, converted to milliseconds when the timer is initialized; a
        /// subclass must change it before InitializeTimer for the change to take effect.
        /// </summary>
        protected int timerInterval = 10;

        private readonly CancellationTokenSource onBackCancellationTokenSource = new CancellationTokenSource();
        private readonly IConnectivityService connectivityService;
        private bool isTimerInitialized;
        private ICommand updaterCommand;
        private bool isLoaded;

        /// <summary>
        /// The connectivity service is resolved once from a short-lived scope of the app container
        /// and kept for the timer checks.
        /// </summary>
        protected BaseController()
        {
            timer = new Timer();

            using (var scope = AppContainer.Container.BeginLifetimeScope())
            {
                connectivityService = scope.Resolve<IConnectivityService>();
            }
        }

        protected CancellationToken OnBackCancellationToken => onBackCancellationTokenSource.Token;

        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand UpdaterCommand
        {
            get => updaterCommand;
            protected set
            {
                if (Equals(updaterCommand, value))
                {
                    return;
                }

                updaterCommand = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(UpdaterCommand)));
            }
        }

        public bool IsLoaded
        {
            get => isLoaded;
            protected set
            {
                if (isLoaded == value)
                {
                    return;
                }

                isLoaded = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsLoaded)));
            }
        }

        protected virtual void SetCommands()
        {
        }

        protected void CheckIfActionIsInterrupted()
        {
            // Throws OperationCanceledException only after Dispose has cancelled the source;
            // otherwise it returns normally.
            if (onBackCancellationTokenSource.Token.IsCancellationRequested)
            {
                onBackCancellationTokenSource.Token.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so UpdaterCommand can run
        /// off the main thread; without a connection the tick is skipped.
        /// </summary>
        private async void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (connectivityService.IsNetworkConnected)
            {
                UpdaterCommand?.Execute(null);
            }
        }

        void IBaseControllerInternal.InitializeTimer()
        {
            // The handler is attached only once, so repeated initialization never runs
            // UpdaterCommand twice per tick; the interval is also fixed at that first call.
            if (!isTimerInitialized)
            {
                timer.Interval = TimeSpan.FromSeconds(timerInterval).TotalMilliseconds;
                timer.Elapsed += Timer_Elapsed;
                isTimerInitialized = true;
            }

            // A controller that is already loaded refreshes at once instead of waiting a full
            // interval.
            if (IsLoaded)
            {
                Timer_Elapsed(null, null);
            }

            timer.Start();
        }

        void IBaseControllerInternal.StartTimer()
        {
            timer.Start();
        }

        void IBaseControllerInternal.StopTimer()
        {
            timer.Stop();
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
                    try
                    {
                        // Cancelled before the timer stops, so work already holding the token sees
                        // the request.
                        onBackCancellationTokenSource.Cancel();
                    }
                    catch (OperationCanceledException)
                    {
                        // Do NOT rethrow
                    }

                    if (timer != null)
                    {
                        if (timer.Enabled)
                        {
                            timer.Stop();
                        }

                        timer.Dispose();
                    }
                }

                // Set even when disposing is false, so later calls do nothing.
                disposed = true;
            }
        }

        public virtual void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }

        public void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
