/*
 * Turns a SearchBar into a debounced live search: each text change that is long enough, and that
 * SearchCommand accepts, restarts a delay, and only the change that survives the whole delay runs
 * the command. The pending delay is tied to a CancellationTokenSource in tokenSource, which every
 * qualifying change replaces after cancelling the previous one. Pressing the search button or
 * disposing cancels it too. A static semaphore guards these swaps. Defaults for the enable flag,
 * the character threshold and the delay come from an ILiveSearchConfiguration resolved when the
 * control is built.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Controls
{
	public class LiveSearchBar : SearchBar, IDisposable
	{
		public static readonly BindableProperty SearchIconIsVisibleProperty = BindableProperty.Create
			(
			propertyName: "SearchIconIsVisible",
			returnType: typeof(bool),
			declaringType: typeof(LiveSearchBar),
			defaultValue: true,
			defaultBindingMode: BindingMode.OneWay
			);

		public static readonly BindableProperty UnderlineIsVisibleProperty = BindableProperty.Create
			(
			propertyName: "UnderlineIsVisible",
			returnType: typeof(bool),
			declaringType: typeof(LiveSearchBar),
			defaultValue: true,
			defaultBindingMode: BindingMode.OneWay
			);

		public static readonly BindableProperty SearchIconColorProperty = BindableProperty.Create
			(
			propertyName: "SearchIconColor",
			returnType: typeof(Color),
			declaringType: typeof(LiveSearchBar),
			defaultValue: Color.FromHex("#B3FFFFFF"),
			defaultBindingMode: BindingMode.OneWay
			);

		public static readonly BindableProperty ClearIconColorProperty = BindableProperty.Create
			(
			propertyName: "ClearIconColor",
			returnType: typeof(Color),
			declaringType: typeof(LiveSearchBar),
			defaultValue: Color.FromHex("#B3FFFFFF"),
			defaultBindingMode: BindingMode.OneWay
			);

		public static readonly BindableProperty PlaceholderBackgroundColorProperty = BindableProperty.Create
			(
			propertyName: "PlaceholderBackgroundColor",
			returnType: typeof(Color),
			declaringType: typeof(LiveSearchBar),
			defaultValue: Color.FromHex("#17000000"),
			defaultBindingMode: BindingMode.OneWay
            );

		/// <summary>
		/// The defaultValueCreator takes precedence over defaultValue, so the effective default is
		/// read from the resolved configuration.
		/// </summary>
		public static readonly BindableProperty IsLiveSearchEnabledProperty = BindableProperty.Create 
			(
			propertyName: "IsLiveSearchEnabled",
			returnType: typeof(bool),
			declaringType: typeof(LiveSearchBar),
			defaultValue: true,
			defaultBindingMode: BindingMode.OneWay,
			defaultValueCreator: (bindable) => ((LiveSearchBar)bindable).liveSearchConfiguration.IsLiveSearchEnabled
			);

		/// <summary>
		/// Minimum text length that triggers a live search; with 3, typing "ab" does nothing and
		/// "abc" starts the delay.
		/// </summary>
		public static readonly BindableProperty LiveSearchAfterCharactersCountProperty = BindableProperty.Create
			(
			propertyName: "LiveSearchAfterCharactersCount",
			returnType: typeof(int),
			declaringType: typeof(LiveSearchBar),
			defaultValue: 3,
			defaultBindingMode: BindingMode.OneWay,
			defaultValueCreator: (bindable) => ((LiveSearchBar)bindable).liveSearchConfiguration.LiveSearchAfterCharactersCount
			);

		/// <summary>
		/// Quiet period, in milliseconds, that a change must survive before the command runs.
		/// </summary>
		public static readonly BindableProperty LiveSearchWaitMillisecondsProperty = BindableProperty.Create
			(
			propertyName: "LiveSearchWaitMilliseconds",
			returnType: typeof(int),
			declaringType: typeof(LiveSearchBar),
			defaultValue: 200,
			defaultBindingMode: BindingMode.OneWay,
			defaultValueCreator: (bindable) => ((LiveSearchBar)bindable).liveSearchConfiguration.LiveSearchWaitMilliseconds
			);

		public LiveSearchBar()
		{
			// The scope is disposed straight after resolving, but the resolved configuration stays
			// in the field for the control's lifetime.
			using (ILifetimeScope scope = AppContainer.Container.BeginLifetimeScope())
			{
				liveSearchConfiguration = scope.Resolve<ILiveSearchConfiguration>();
			}
            
            TextChanged += OnTextChanged;
            SearchButtonPressed += LiveSearchBar_SearchButtonPressed;
		}

		/// <summary>
		/// Static, so one lock serialises token swaps across every LiveSearchBar instance; it is
		/// held only around the swap, never during the delay.
		/// </summary>
		private static SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
		/// <summary>
		/// Controls the pending delay of the latest qualifying change.
		/// </summary>
		private CancellationTokenSource tokenSource = new CancellationTokenSource();
		private readonly ILiveSearchConfiguration liveSearchConfiguration;

		public bool SearchIconIsVisible
		{
			get => (bool)GetValue(SearchIconIsVisibleProperty);
			// Setters skip equal values, so OnPropertyChanged is raised only on a real change.
			set
			{
				if (SearchIconIsVisible == value)
				{
					return;
				}

				SetValue(SearchIconIsVisibleProperty, value);
				OnPropertyChanged();
			}
		}

		public bool UnderlineIsVisible
		{
			get => (bool)GetValue(UnderlineIsVisibleProperty);
			set
			{
				if (UnderlineIsVisible == value)
				{
					return;
				}

				SetValue(UnderlineIsVisibleProperty, value);
				OnPropertyChanged();
			}
		}

		public Color SearchIconColor
		{
			get => (Color)GetValue(SearchIconColorProperty);
			set
			{
				if (SearchIconColor == value)
				{
					return;
				}

				SetValue(SearchIconColorProperty, value);
				OnPropertyChanged();
			}
		}

		public Color ClearIconColor
		{
			get => (Color)GetValue(ClearIconColorProperty);
			set
			{
				if (ClearIconColor == value)
				{
					return;
				}

				SetValue(ClearIconColorProperty, value);
				OnPropertyChanged();
			}
		}

		public Color PlaceholderBackgroundColor
		{
			get => (Color)GetValue(PlaceholderBackgroundColorProperty);
			set
			{
				if (PlaceholderBackgroundColor == value)
				{
					return;
				}

				SetValue(PlaceholderBackgroundColorProperty, value);
				OnPropertyChanged();
			}
		}

		public bool IsLiveSearchEnabled
		{
			get => (bool)GetValue(IsLiveSearchEnabledProperty);
			set
			{
				if (IsLiveSearchEnabled == value)
				{
					return;
				}

				SetValue(IsLiveSearchEnabledProperty, value);
				OnPropertyChanged();
			}
		}

		public int LiveSearchAfterCharactersCount
		{
			get => (int)GetValue(LiveSearchAfterCharactersCountProperty);
			set
			{
				if (LiveSearchAfterCharactersCount == value)
				{
					return;
				}

				SetValue(LiveSearchAfterCharactersCountProperty, value);
				OnPropertyChanged();
			}
		}

		public int LiveSearchWaitMilliseconds
		{
			get => (int)GetValue(LiveSearchWaitMillisecondsProperty);
			set
			{
				if (LiveSearchWaitMilliseconds == value)
				{
					return;
				}

				SetValue(LiveSearchWaitMillisecondsProperty, value);
				OnPropertyChanged();
			}
		}
        
        /// <summary>
        /// With 3 characters and 200 ms, typing "abc" and then "abcd" 100 ms later cancels the
        /// first delay, so the command runs once, 200 ms after "abcd".
        /// </summary>
        private async void OnTextChanged(object sender, TextChangedEventArgs args)
        {
	        if (args == null)
	        {
		        return;
	        }
	        
	        // Captured once so the same command is checked now and executed after the delay, even
	        // if SearchCommand is rebound meanwhile.
	        var cmd = this.SearchCommand;
            
	        // Null text counts as length 0. Returning here happens before any cancellation, so a
	        // search already pending from an earlier change is left to run.
	        if (!IsLiveSearchEnabled || 
	            (args.NewTextValue?.Length ?? 0) < LiveSearchAfterCharactersCount || 
	            cmd?.CanExecute(SearchCommandParameter) != true)
            {
	            return;
            }
	       
			await semaphore.WaitAsync();
            // A source the search button already cancelled was disposed then, so here it is only
            // replaced.
            if (tokenSource != null && !tokenSource.IsCancellationRequested)
            {
	            tokenSource.Cancel();
	            tokenSource.Dispose();
            }
            
			tokenSource = new CancellationTokenSource();
			// The token is taken before the lock is released, so this delay waits on its own
			// source even after a later change replaces the field.
			var token = tokenSource.Token;
			semaphore.Release();
			
			try
			{
				// Cancellation by a later change or the search button ends the delay with
				// TaskCanceledException, which skips the command.
				await Task.Delay(LiveSearchWaitMilliseconds, token);
				cmd?.Execute(SearchCommandParameter);
			}
			catch (TaskCanceledException)
			{
				//task was canceled by new task, no action needed
			}
        }

        /// <summary>
        /// Cancels the pending live search without starting another; tokenSource stays cancelled
        /// until the next qualifying change replaces it.
        /// </summary>
        private async void LiveSearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            await semaphore.WaitAsync();
            if (tokenSource != null && !tokenSource.IsCancellationRequested)
            {
                tokenSource.Cancel();
                tokenSource.Dispose();
            }
            semaphore.Release();
        }
        
        #region IDisposable implementation
        private bool disposed;

		public void Dispose() 
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposed) return;
			if (disposing)
			{
				Clean();
			}

			disposed = true;
		}

		protected virtual void Clean()
		{
			TextChanged -= OnTextChanged;
			SearchButtonPressed -= LiveSearchBar_SearchButtonPressed;
			
			// Blocking Wait because Dispose is synchronous; it takes the same lock as the
			// handlers, so a swap in progress finishes first.
			semaphore.Wait();
			if (tokenSource != null && !tokenSource.IsCancellationRequested)
			{
				tokenSource.Cancel();
				tokenSource.Dispose();
			}
			semaphore.Release();
		}
        #endregion
	}
}
