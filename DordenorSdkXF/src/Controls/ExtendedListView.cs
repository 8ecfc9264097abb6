/*
 * Hosts a list inside a scroll view. Whenever the item source or template is set, it builds one
 * ViewCell per item from the template, then creates a layout renderer chosen by ListLayout and
 * passes this control to it. Later collection events update ViewCells in place and are then
 * forwarded to that renderer. One shared semaphore makes the source, template and collection
 * handlers run one at a time over ViewCells and the renderer. Each scroll first checks whether the
 * end of the content is close enough to run IncrementalLoadingCommand, then lets the renderer
 * react to the new offset, and taps on templated cells run TapItemCommand.
 */
namespace Dordenor.Sdk.XF.Controls
{
    using Autofac;
    using Dordenor.Sdk.Abstractions.Services;
    using Dordenor.Sdk.Portable.Infrastructure;
    using Dordenor.Sdk.Portable.Logging;
    using Dordenor.Sdk.Portable.Utils;
    using Dordenor.Sdk.XF.Controls.ExtendedListViewControl;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;

    [Obsolete("Please use NativeGridView")]
    public class ExtendedListView : ScrollView, IDisposable
    {
        #region Bindable properties

        /// <summary>
        /// Every change, including one made by a binding, runs ItemsSourceChanged, which moves the
        /// CollectionChanged subscription from the old list to the new one and rebuilds the cells.
        /// Any IList is accepted, but only a list that also implements INotifyCollectionChanged
        /// keeps the view in step with later edits.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource),
            typeof(IList),
            typeof(ExtendedListView),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: ItemsSourceChanged);

        /// <summary>
        /// Every change runs ItemTemplateChanged, which rebuilds the cells from the current items.
        /// A DataTemplateSelector is accepted and picks a template per item, but every template
        /// must produce a ViewCell.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate),
            typeof(DataTemplate),
            typeof(ExtendedListView),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: ItemTemplateChanged);

        /// <summary>
        /// LoadMoreDataOnScroll sets this to false just before it runs IncrementalLoadingCommand.
        /// Because the binding is two-way, that false reaches the bound source, which must set it
        /// back to true before another request can happen.
        /// </summary>
        public static readonly BindableProperty HasMoreItemsProperty = BindableProperty.Create(
            nameof(HasMoreItems),
            typeof(bool),
            typeof(ExtendedListView),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// LoadMoreDataOnScroll runs this with IncrementalLoadingCommandParameter when HasMoreItems
        /// is true and the scroll offset is close enough to the end of the content.
        /// </summary>
        public static readonly BindableProperty IncrementalLoadingCommandProperty = BindableProperty.Create(
            nameof(IncrementalLoadingCommand),
            typeof(ICommand),
            typeof(ExtendedListView),
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IncrementalLoadingCommandParameterProperty = BindableProperty.Create(
            nameof(IncrementalLoadingCommandParameter),
            typeof(object),
            typeof(ExtendedListView),
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty LoadedCommandProperty = BindableProperty.Create(
            nameof(LoadedCommand),
            typeof(ICommand),
            typeof(ExtendedListView),
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty LoadedCommandParameterProperty = BindableProperty.Create(
            nameof(LoadedCommandParameter),
            typeof(object),
            typeof(ExtendedListView),
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// TapGesture_Tapped runs this for a tap on any templated cell. Its argument is built from
        /// TapItemPropertyName, or is null when no name is set.
        /// </summary>
        public static readonly BindableProperty TapItemCommandProperty = BindableProperty.Create(
            nameof(TapItemCommand),
            typeof(ICommand),
            typeof(ExtendedListView),
            defaultBindingMode: BindingMode.TwoWay);

        #endregion

        /// <summary>
        /// Guards Dispose(bool) so the managed cleanup runs only once.
        /// </summary>
        private bool isDisposed;
        /// <summary>
        /// ResetItemsAsync creates a new one from renderersDict on every reset. It is null before
        /// the first reset that finds a renderer type and again after Dispose. While it is null,
        /// CheckControlStateIsOk fails, so collection edits and scroll rendering are not passed on.
        /// </summary>
        private IListRenderer renderer;
        /// <summary>
        /// Resolved once in the constructor and exposed read-only through ScreenDimensionsManager.
        /// </summary>
        private readonly IScreenDimensionsManager screenDimensionsManager;

        /// <summary>
        /// Maps each layout to the type that ResetItemsAsync creates with Activator, passing this
        /// control as the only constructor argument. Every listed type therefore needs a public
        /// constructor that accepts an ExtendedListView. A ListLayout value missing from this map
        /// makes every reset do nothing.
        /// </summary>
        private readonly Dictionary<ListLayout, Type> renderersDict = new Dictionary<ListLayout, Type>
        {
            { ListLayout.Horizontal, typeof(StackListHorizontalRenderer) },
            { ListLayout.Vertical, typeof(StackListVerticalRenderer) },
            { ListLayout.Grid, typeof(GridListRenderer) }
        };

        public ExtendedListView()
        {
            // Starts empty so that AddItems and ResetItemsAsync can insert without null checks.
            // The add, move, remove and replace handlers keep cell i matched to item i of
            // ItemsSource.
            this.ViewCells = new List<ViewCell>();

            // Removed again in Dispose(bool).
            this.Scrolled += this.ExtendedListView_Scrolled;

            // The container is reached through the static AppContainer.Container, so it must be
            // built before any ExtendedListView is created, including one inflated from XAML.
            using (var scope = AppContainer.Container.BeginLifetimeScope())
            {
                // The scope is disposed as soon as this resolve returns, but the resolved instance
                // is kept and used for the control's whole lifetime.
                this.screenDimensionsManager = scope.Resolve<IScreenDimensionsManager>();
            }
        }

        /// <summary>
        /// Items source of the list.
        /// </summary>
        public IList ItemsSource
        {
            // Bindings and XAML write through SetValue directly, so this setter's equality guard
            // and OnPropertyChanged call apply only when code assigns the property.
            get => (IList)this.GetValue(ItemsSourceProperty);
            set
            {
                if (Equals(this.ItemsSource, value))
                {
                    return;
                }

                this.SetValue(ItemsSourceProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// One item template for the list.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)this.GetValue(ItemTemplateProperty);
            set
            {
                if (Equals(this.ItemTemplate, value))
                {
                    return;
                }

                this.SetValue(ItemTemplateProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Indicates if more items are available to be loaded.
        /// </summary>
        public bool HasMoreItems
        {
            get => (bool)this.GetValue(HasMoreItemsProperty);
            set
            {
                if (this.HasMoreItems == value)
                {
                    return;
                }

                this.SetValue(HasMoreItemsProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Command to be executed when more data is loaded.
        /// </summary>
        public ICommand IncrementalLoadingCommand
        {
            get => (ICommand)this.GetValue(IncrementalLoadingCommandProperty);
            set
            {
                if (Equals(this.IncrementalLoadingCommand, value))
                {
                    return;
                }

                this.SetValue(IncrementalLoadingCommandProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Parameter for IncrementalLoadingCommand property.
        /// </summary>
        public object IncrementalLoadingCommandParameter
        {
            get => this.GetValue(IncrementalLoadingCommandParameterProperty);
            set
            {
                if (Equals(this.IncrementalLoadingCommandParameter, value))
                {
                    return;
                }

                this.SetValue(IncrementalLoadingCommandParameterProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Command to be executed when the control is loaded.
        /// </summary>
        public ICommand LoadedCommand
        {
            get => (ICommand)this.GetValue(LoadedCommandProperty);
            set
            {
                if (Equals(this.LoadedCommand, value))
                {
                    return;
                }

                this.SetValue(LoadedCommandProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Parameter for LoadedCommand property.
        /// </summary>
        public object LoadedCommandParameter
        {
            get => this.GetValue(LoadedCommandParameterProperty);
            set
            {
                if (Equals(this.LoadedCommandParameter, value))
                {
                    return;
                }

                this.SetValue(LoadedCommandParameterProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Command to be executed when an item is tapped.
        /// </summary>
        public ICommand TapItemCommand
        {
            get => (ICommand)this.GetValue(TapItemCommandProperty);
            set
            {
                if (Equals(this.TapItemCommand, value))
                {
                    return;
                }

                this.SetValue(TapItemCommandProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Plain field rather than a bindable property. It is read on every tap, so a new value
        /// applies from the next tap without a rebuild.
        /// </summary>
        private string _tapItemPropertyName;

        /// <summary>
        /// Name of the property of the bindingContext of a tapped item.
        /// </summary>
        public string TapItemPropertyName
        {
            get => this._tapItemPropertyName;
            set
            {
                if (string.Equals(this._tapItemPropertyName, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._tapItemPropertyName = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Reports screen dimensions (including orientation).
        /// </summary>
        public IScreenDimensionsManager ScreenDimensionsManager => this.screenDimensionsManager;

        /// <summary>
        /// This and the layout options below are plain fields, not bindable properties. They can be
        /// set in code or as XAML constants but cannot be binding targets, and changing one does
        /// not rebuild the list.
        /// </summary>
        private double _spacing;

        /// <summary>
        /// Spacing between items.
        /// </summary>
        public double Spacing
        {
            get => this._spacing;
            set
            {
                if (this._spacing == value)
                {
                    return;
                }

                this._spacing = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// ResetItemsAsync reads this to choose the renderer, and LoadMoreDataOnScroll reads it to
        /// choose the scroll axis. A change takes effect in the scroll check at once, but the
        /// layout changes only at the next reset, so set this before ItemsSource and ItemTemplate.
        /// </summary>
        private ListLayout _listLayout;

        /// <summary>
        /// How to display items.
        /// </summary>
        public ListLayout ListLayout
        {
            get => this._listLayout;
            set
            {
                if (this._listLayout == value)
                {
                    return;
                }

                this._listLayout = value;
                this.OnPropertyChanged();
            }
        }

        private bool _areFixedSizeItems = true;

        /// <summary>
        /// Specifies if all the items in the list has fixed width/height.
        /// </summary>
        public bool AreFixedSizeItems
        {
            get => this._areFixedSizeItems;
            set
            {
                if (this._areFixedSizeItems == value)
                {
                    return;
                }

                this._areFixedSizeItems = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts at 1, so a grid with no value set has a single column.
        /// </summary>
        private int _gridColumnsNo = 1;

        /// <summary>
        /// In case of grid layout specifies the number of columns.
        /// </summary>
        public int GridColumnsNo
        {
            get => this._gridColumnsNo;
            set
            {
                if (this._gridColumnsNo == value)
                {
                    return;
                }

                this._gridColumnsNo = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// LoadMoreDataOnScroll adds 1 to this and multiplies the sum by the viewport size. With
        /// the default of 0.5, loading starts once the content from the current offset to the end
        /// is shorter than one and a half viewports.
        /// </summary>
        private double _incrementalLoadingScrollFactor = 0.5;

        /// <summary>
        /// Scroll-end coefficient after which more items are requested.
        /// </summary>
        public double IncrementalLoadingScrollFactor
        {
            get => this._incrementalLoadingScrollFactor;
            set
            {
                if (this._incrementalLoadingScrollFactor == value)
                {
                    return;
                }

                this._incrementalLoadingScrollFactor = value;
                this.OnPropertyChanged();
            }
        }

        private double _virtualizationWindow = 1.0d;

        /// <summary>
        /// Number of elements visible in the screen to display at the same time.
        /// </summary>
        public double VirtualizationWindow
        {
            get => this._virtualizationWindow;
            set
            {
                if (this._virtualizationWindow == value)
                {
                    return;
                }

                this._virtualizationWindow = value;
                this.OnPropertyChanged();
            }
        }

        private ListVirtualizationMode _virtualizationMode = ListVirtualizationMode.OnLoading;

        /// <summary>
        /// Mode of control virtualization.
        /// </summary>
        public ListVirtualizationMode VirtualizationMode
        {
            get => this._virtualizationMode;
            set
            {
                if (this._virtualizationMode == value)
                {
                    return;
                }

                this._virtualizationMode = value;
                this.OnPropertyChanged();
            }
        }

        private List<ViewCell> _viewCells;
        /// <summary>
        /// A single-slot lock taken by ItemsSourceChanged, ItemTemplateChanged and
        /// NotifyCollection_CollectionChanged, so a reset and incremental edits never interleave on
        /// ViewCells or the renderer. The handlers wait asynchronously, so a change that arrives
        /// during a reset waits instead of blocking the UI thread.
        /// </summary>
        public SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);

        /// <summary>
        /// The cells built from the template, with cell i for item i of ItemsSource. Only this
        /// class replaces the list; the handlers edit it in place.
        /// </summary>
        internal List<ViewCell> ViewCells
        {
            get => this._viewCells;
            private set
            {
                if (Equals(this._viewCells, value))
                {
                    return;
                }

                this._viewCells = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Subscribed to the current ItemsSource's CollectionChanged. Because it is async void, the
        /// collection's mutating call can return before this handler finishes, so several changes
        /// may be waiting on the semaphore at once.
        /// </summary>
        public async void NotifyCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            await this.semaphoreSlim.WaitAsync();
            // A Reset is handled even when no renderer exists yet, because ResetItemsAsync builds
            // one. It does nothing if the template or the source is still null.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                await this.ResetItemsAsync();
            }
            else if (this.CheckControlStateIsOk())
            {
                // The other actions need the template, the source, Content and a renderer. If any
                // of these is missing, the event is skipped and ViewCells is left unchanged.
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        this.AddItems(e);
                        break;
                    case NotifyCollectionChangedAction.Move:
                        this.MoveItems(e);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        this.RemoveItems(e);
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        this.ReplaceItems(e);
                        break;
                }
            }
            // Reached only after the awaited reset or the synchronous handler has returned, so the
            // next waiting change sees ViewCells already updated.
            this.semaphoreSlim.Release();
        }

        /// <summary>
        /// Creates ViewCell according to ItemsTemplate property.
        /// </summary>
        /// <param name="item">Item this cell is bound to.</param>
        /// <returns>ViewCell</returns>
        public ViewCell CreateViewCell(object item)
        {
            ViewCell cell;

            // A selector picks a template from the item itself; null is passed as the container
            // argument.
            if (this.ItemTemplate is DataTemplateSelector dataTemplateSelector)
            {
                cell = dataTemplateSelector.SelectTemplate(item, null).CreateContent() as ViewCell;
            }
            else
            {
                cell = this.ItemTemplate.CreateContent() as ViewCell;
            }

            // Both branches cast with "as ViewCell", so a template whose root is not a ViewCell
            // gives null here. This check is meant to reject that case with the given message.
            Contract.Requires<ArgumentNullException>(cell != null, "ExtendedListView:CreateViewCell - you must specify proper DataTemplateSelector/ViewCell.");

            // add a tap gesture
            var tapGesture = new TapGestureRecognizer();
            // Each cell gets its own recognizer, but all cells share this handler. The handler
            // finds the tapped item through the sender's BindingContext, which is set below.
            tapGesture.Tapped += this.TapGesture_Tapped;
            cell.View.GestureRecognizers.Add(tapGesture);

            // bind context
            cell.View.BindingContext = item;

            return cell;
        }

        /// <summary>
        /// Creates vertical placeholder for virtualization.
        /// </summary>
        /// <param name="height">Height of the placeholder.</param>
        /// <returns>ViewCell</returns>
        public ViewCell CreateVirtualVerticalViewCell(double height)
        {
            // A placeholder with only a height set. It has no binding context and no tap gesture,
            // so a tap on it never reaches TapItemCommand.
            var cell = new ViewCell
            {
                View = new ListPlaceholder
                {
                    HeightRequest = height
                }
            };

            return cell;
        }

        /// <summary>
        /// Creates horizontal placeholder for virutalization.
        /// </summary>
        /// <param name="width">Width of the placeholder.</param>
        /// <returns>ViewCell</returns>
        public ViewCell CreateVirtualHorizontalViewCell(double width)
        {
            // The horizontal counterpart of CreateVirtualVerticalViewCell: only a width is set,
            // and it has no binding context or tap gesture.
            var cell = new ViewCell
            {
                View = new ListPlaceholder
                {
                    WidthRequest = width
                }
            };

            return cell;
        }

        #region IDisposable implementation

        public void Dispose()
        {
            this.Dispose(true);

            // No finalizer is declared here; the call keeps to the usual dispose pattern in case a
            // derived type adds one.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.isDisposed)
            {
                // Only the managed path removes the Scrolled and CollectionChanged handlers and drops the renderer. After
                // that, CheckControlStateIsOk fails, so scrolls and collection edits no longer
                // reach a renderer.
                if (disposing)
                {
                    this.Scrolled -= this.ExtendedListView_Scrolled;
                    if (this.ItemsSource is INotifyCollectionChanged notifyCollection)
                    {
                        notifyCollection.CollectionChanged -= this.NotifyCollection_CollectionChanged;
                    }
                    this.renderer = null;
                }
            }

            this.isDisposed = true;
        }

        #endregion

        #region Context creation

        /// <summary>
        /// Handler when the items source chanes.
        /// </summary>
        /// <param name="bindable">Bindable of calling.</param>
        /// <param name="oldValue">Old value of the property.</param>
        /// <param name="newValue">New value of the property.</param>
        private static async void ItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {

            // Runs for every change of ItemsSourceProperty, including changes made by bindings;
            // the type test guards the cast from the bindable.
            var listView = bindable as ExtendedListView;

            if (listView == null)
            {
                return;
            }

            // Waits for any running reset or edit before it swaps subscriptions, so an event from
            // the old list cannot be handled halfway through the swap.
            await listView.semaphoreSlim.WaitAsync();
            if (oldValue != null)
            {
                var notifyCollection = oldValue as INotifyCollectionChanged;

                if (notifyCollection != null)
                {
                    // Detaching stops later edits of the old list from changing ViewCells that
                    // will belong to the new list.
                    notifyCollection.CollectionChanged -= listView.NotifyCollection_CollectionChanged;
                }
            }

            if (newValue != null)
            {
                INotifyCollectionChanged notifyCollection = newValue as INotifyCollectionChanged;

                if (notifyCollection != null)
                {
                    notifyCollection.CollectionChanged += listView.NotifyCollection_CollectionChanged;
                }
                // A rebuild happens only for a non-null list. A null new value leaves the existing
                // cells and renderer in place.
                await listView.ResetItemsAsync();
            }
            listView.semaphoreSlim.Release();
        }

        /// <summary>
        /// Handler when item template changes.
        /// </summary>
        /// <param name="bindable">Bindable of calling.</param>
        /// <param name="oldValue">Old value of the property.</param>
        /// <param name="newValue">New value of the property.</param>
        private static async void ItemTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var listView = bindable as ExtendedListView;

            if (listView == null)
            {
                return;
            }

            await listView.semaphoreSlim.WaitAsync();
            // Rebuilds with the new template. ResetItemsAsync returns at once when no source is
            // set yet, so the source and the template can be set in either order.
            await listView.ResetItemsAsync();
            listView.semaphoreSlim.Release();
        }

        /// <summary>
        /// Resets item list.
        /// </summary>
        private async Task ResetItemsAsync()
        {
            // A build needs both values, so only the later of the two assignments actually builds
            // cells.
            if (this.ItemTemplate == null || this.ItemsSource == null)
            {
                return;
            }

            if (this.renderersDict.TryGetValue(this.ListLayout, out var rendererType))
            {
                // Enumerates ItemsSource in order, so cell i matches item i. The old cells are
                // cleared first, then the new cells are added to ViewCells.
                this.ViewCells.Clear();
                foreach (var item in ItemsSource)
                {
                    this.ViewCells.Add(this.CreateViewCell(item));
                }

                // A new renderer replaces the previous one. The old instance is only released;
                // nothing is called on it.
                this.renderer = Activator.CreateInstance(rendererType, this) as IListRenderer;

                // Runs after every cell is built. The callers hold the semaphore until this
                // completes, so no collection edit can reach the renderer while it is resetting.
                await this.renderer.ResetAsync();
            }
        }

        /// <summary>
        /// Adds one/more elements to the list.
        /// </summary>
        /// <param name="e">Notify collection changed event args.</param>
        private void AddItems(NotifyCollectionChangedEventArgs e)
        {
            // Example: NewStartingIndex 2 with two new items inserts their cells at 2 and 3, which
            // pushes the old cell 2 to index 4, the same shift the list itself made.
            int index = e.NewStartingIndex;

            foreach (var item in e.NewItems)
            {
                this.ViewCells.Insert(index, this.CreateViewCell(item));

                index++;
            }

            // The renderer receives the raw event only after ViewCells already reflects it.
            this.renderer.Add(e);
        }

        /// <summary>
        /// Moves one/more existing items.
        /// </summary>
        /// <param name="e">Notify collection changed event args.</param>
        private void MoveItems(NotifyCollectionChangedEventArgs e)
        {
            // Example: moving one item from 1 to 3 removes cell 1 and then inserts it at 3. This
            // is the same remove-then-insert order that ObservableCollection.Move uses, so the
            // indices line up; equal indices leave ViewCells untouched.
            int newIndex = e.NewStartingIndex;
            int oldIndex = e.OldStartingIndex;

            foreach (var item in e.NewItems)
            {
                var viewCell = this.ViewCells[oldIndex];

                if (oldIndex != newIndex)
                {
                    this.ViewCells.RemoveAt(oldIndex);
                    this.ViewCells.Insert(newIndex, viewCell);
                }

                newIndex++;
                oldIndex++;
            }

            this.renderer.Move(e);
        }

        /// <summary>
        /// Removes one/more items from the list.
        /// </summary>
        /// <param name="e">Notify collection changed event args.</param>
        private void RemoveItems(NotifyCollectionChangedEventArgs e)
        {
            // Removes at the same index once per removed item, because each removal shifts the
            // following cells down. Example: OldStartingIndex 4 with three items removes the cells
            // that started at 4, 5 and 6.
            foreach (var item in e.OldItems)
            {
                this.ViewCells.RemoveAt(e.OldStartingIndex);
            }

            this.renderer.Remove(e);
        }

        /// <summary>
        /// Replaces one/more items in the list.
        /// </summary>
        /// <param name="e">Notify collection changed event args.</param>
        private void ReplaceItems(NotifyCollectionChangedEventArgs e)
        {
            // For object, == compares references. When the first new item is the same instance as
            // the first old one, the whole event is ignored, including the renderer call.
            if (e.NewItems[0] == e.OldItems[0])
            {
                return;
            }

            // Each replaced slot gets a new cell bound to the new item. Example: NewStartingIndex
            // 3 with two items rebuilds cells 3 and 4.
            var index = e.NewStartingIndex;

            foreach (var item in e.NewItems)
            {
                this.ViewCells[index] = this.CreateViewCell(item);

                index++;
            }

            this.renderer.Replace(e);
        }

        /// <summary>
        /// Checks if the state of the control is fine to start rendering.
        /// </summary>
        /// <returns>Is the control ready to perform further actions.</returns>
        private bool CheckControlStateIsOk() => this.ItemTemplate != null && this.ItemsSource != null
            && this.Content != null && this.renderer != null;

        #endregion

        #region Events

        /// <summary>
        /// Handles scroll event.
        /// </summary>
        /// <param name="sender">Object that invokes the event.</param>
        /// <param name="e">Event arguments.</param>
        private void ExtendedListView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Runs before the state check, so incremental loading can happen even with no
            // renderer, as long as Content is set.
            this.LoadMoreDataOnScroll(e);

            if (this.CheckControlStateIsOk())
            {
                this.renderer.RenderOnScroll(e);
            }
        }

        /// <summary>
        /// Loads more data when user approaches the end of the list.
        /// </summary>
        /// <param name="info">Scroll event info.</param>
        private void LoadMoreDataOnScroll(ScrolledEventArgs info)
        {
            // Content supplies the scrollable size, and HasMoreItems false ends the check early.
            if (this.Content == null || !this.HasMoreItems)
            {
                return;
            }

            double contentSize, scrollOffset, viewportSize;

            // Horizontal measures along X; Vertical, Grid and any other layout measure along Y.
            switch (this.ListLayout)
            {
                case ListLayout.Horizontal:
                    contentSize = this.Content.Width;
                    scrollOffset = info.ScrollX;
                    viewportSize = this.Width;
                    break;
                default:
                    contentSize = this.Content.Height;
                    scrollOffset = info.ScrollY;
                    viewportSize = this.Height;
                    break;
            }

            // Example: for a vertical list with content 3000 high, a viewport of 800 and a factor
            // of 0.5, the limit is 1200. At ScrollY 1800 the remaining 1200 is not below the
            // limit, but at 1850 the remaining 1150 is, so the command runs.
            if (contentSize - scrollOffset < viewportSize * (1.0 + this.IncrementalLoadingScrollFactor) && this.HasMoreItems && this.IncrementalLoadingCommand != null)
            {
                // Cleared before Execute so that scroll events arriving while data loads do not
                // run the command again. The loader must set HasMoreItems back to true if more
                // data remains.
                this.HasMoreItems = false;

                // Execute is called directly; CanExecute is never consulted.
                this.IncrementalLoadingCommand.Execute(this.IncrementalLoadingCommandParameter);
            }
        }

        /// <summary>
        /// Propagates tap event of an item.
        /// </summary>
        /// <param name="sender">Tapped item element.</param>
        /// <param name="e">Event arguments.</param>
        private void TapGesture_Tapped(object sender, EventArgs e)
        {
            // Without a command, taps do nothing.
            if (this.TapItemCommand != null)
            {
                object param = null;

                // When the name is null, empty or whitespace, the command receives null instead of
                // a value from the item.
                if (!string.IsNullOrWhiteSpace(this.TapItemPropertyName))
                {
                    // The sender is the tapped cell's View, because the recognizer was added to
                    // that View. CreateViewCell set the View's BindingContext to the item.
                    var element = sender as Element;

                    if (element?.BindingContext != null)
                    {
                        // Reads the property named by TapItemPropertyName from the tapped item;
                        // without a binding context, param stays null.
                        param = ReflectionUtil.GetPropertyValue(element.BindingContext, this.TapItemPropertyName);
                    }
                }

                this.TapItemCommand.Execute(param);
            }
        }

        #endregion
    }
}
