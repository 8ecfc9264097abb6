/*
 * Holds the bindable layout, template and incremental-loading settings for a grid of items, and
 * passes reload and scroll requests to whatever IIGVProvider is assigned to GridViewProvider. A
 * scroll request made before a provider exists is kept and replayed once when the provider is
 * assigned. Each cell the provider reports through SendCellAppearing raises ItemAppearing, and the
 * control's own handler on that event runs IncrementalLoadingCommand when the item a set distance
 * from the end of ItemsSource shows. The span and size helpers turn item size, spacing, padding
 * and per-row or per-column caps into item counts and size requests. Two Reactive subjects publish
 * middle-index and items-source changes until Dispose completes them.
 */
using System;
using System.Collections;
using System.Windows.Input;
using Dordenor.Sdk.XF.DordenorGridViewControl;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Controls
{
    public class DordenorGridView : ContentView, IScrollAwareElement, IIGVItemsAppearing, IDisposable
    {
        public static readonly BindableProperty CalculateMiddleItemProperty = BindableProperty.Create(
            nameof(CalculateMiddleItem), typeof(bool), typeof(DordenorGridView), default(bool), BindingMode.TwoWay);

        /// <summary>
        /// Works with IncrementalLoadingExecutionIndex, IncrementalLoadingCommandParameter and
        /// HasMoreItems in NativeGridView_ItemAppearing: the command runs only while HasMoreItems
        /// is true, and the handler clears HasMoreItems first, so the binder must set it back to
        /// true to allow the next load.
        /// </summary>
        public static readonly BindableProperty IncrementalLoadingCommandProperty = BindableProperty.Create(
                nameof(IncrementalLoadingCommand), typeof(ICommand), typeof(DordenorGridView), null, BindingMode.TwoWay);

        /// <summary>
        /// Counted back from the last item: 0 targets the last item, and 3 with 20 items targets
        /// index 16; any value whose successor reaches the item count is clamped to the last item.
        /// </summary>
        public static readonly BindableProperty IncrementalLoadingExecutionIndexProperty = BindableProperty.Create(
                nameof(IncrementalLoadingExecutionIndex), typeof(int), typeof(DordenorGridView), default(int), BindingMode.TwoWay);

        public static readonly BindableProperty IncrementalLoadingCommandParameterProperty = BindableProperty.Create(
                nameof(IncrementalLoadingCommandParameter), typeof(object), typeof(DordenorGridView), null, BindingMode.TwoWay);

        public static readonly BindableProperty HasMoreItemsProperty = BindableProperty.Create(
                nameof(HasMoreItems), typeof(bool), typeof(DordenorGridView), false, BindingMode.TwoWay);

        /// <summary>
        /// Only a non-null IList reaches OnItemsSourceReady, so setting ItemsSource to null
        /// publishes nothing to subscribers.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IList), typeof(DordenorGridView), default(IList), BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is DordenorGridView dordenorGridView)
                    if (newValue is IList itemsSource)
                        dordenorGridView.onItemsSourceReady.OnNext(itemsSource);
            });

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
                nameof(ItemTemplate), typeof(DataTemplate), typeof(DordenorGridView), default(DataTemplate), BindingMode.TwoWay);

        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(
            nameof(RowSpacing), typeof(double), typeof(DordenorGridView), 0.0, BindingMode.TwoWay);

        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(
            nameof(ColumnSpacing), typeof(double), typeof(DordenorGridView), 0.0, BindingMode.TwoWay);

        /// <summary>
        /// The default of -1 means no cap in CalculateSpanCount, which tests for exactly -1.
        /// </summary>
        public static readonly BindableProperty MaxItemsPerRowProperty = BindableProperty.Create(
            nameof(MaxItemsPerRow), typeof(int), typeof(DordenorGridView), -1, BindingMode.TwoWay);

        /// <summary>
        /// CalculateHorizontalRowSpan treats -1, and any value of zero or less, as a single row.
        /// </summary>
        public static readonly BindableProperty MaxItemsPerColumnProperty = BindableProperty.Create(
            nameof(MaxItemsPerColumn), typeof(int), typeof(DordenorGridView), -1, BindingMode.TwoWay);

        public static readonly BindableProperty IsScrollEnabledProperty = BindableProperty.Create(
            nameof(IsScrollEnabled), typeof(bool), typeof(DordenorGridView), true, BindingMode.TwoWay);

        /// <summary>
        /// The 100.0 default feeds the span, width-request and remaining-space formulas below.
        /// </summary>
        public static readonly BindableProperty ItemWidthProperty = BindableProperty.Create(
            nameof(ItemWidth), typeof(double), typeof(DordenorGridView), 100.0, BindingMode.TwoWay);

        public static readonly BindableProperty ItemHeightProperty = BindableProperty.Create(
            nameof(ItemHeight), typeof(double), typeof(DordenorGridView), 100.0, BindingMode.TwoWay);

        public static readonly BindableProperty ContentPaddingProperty = BindableProperty.Create(
            nameof(ContentPadding), typeof(Thickness), typeof(DordenorGridView), default(Thickness), BindingMode.TwoWay);

        public static readonly BindableProperty IsHorizontalProperty = BindableProperty.Create(
            nameof(IsHorizontal), typeof(bool), typeof(DordenorGridView), false, BindingMode.TwoWay);

        public static readonly BindableProperty CellHeightExpandBehaviorProperty = BindableProperty.Create(
            nameof(CellHeightExpandBehavior), typeof(IGVCellHeightExpandBehavior),
            typeof(DordenorGridView), IGVCellHeightExpandBehavior.NoExpand, BindingMode.TwoWay);

        public static readonly BindableProperty LayoutTypeProperty = BindableProperty.Create(
            nameof(LayoutType), typeof(IGVLayoutType), typeof(DordenorGridView), IGVLayoutType.Linear,
            BindingMode.TwoWay);

        public static readonly BindableProperty CellSizeModeProperty = BindableProperty.Create(
            nameof(CellSizeMode), typeof(IGVCellSizeMode), typeof(DordenorGridView), IGVCellSizeMode.Static,
            BindingMode.TwoWay);

        public static readonly BindableProperty IsDeepChildrenMeasureEnabledProperty = BindableProperty.Create(
            nameof(IsDeepChildrenMeasureEnabled), typeof(bool), typeof(DordenorGridView), false, BindingMode.TwoWay);

        /// <summary>
        /// Holds the scroll index requested while no provider was assigned; the GridViewProvider
        /// setter consumes it and clears it.
        /// </summary>
        private int? initialIndex;
        private IIGVProvider? gridViewProvider;

        private int indexOfItemAtMiddle;
        private readonly System.Reactive.Subjects.Subject<int> onMiddleIndexUpdated =
            new System.Reactive.Subjects.Subject<int>();

        /// <summary>
        /// Fed only from the ItemsSource property-changed callback.
        /// </summary>
        private readonly System.Reactive.Subjects.Subject<IList> onItemsSourceReady =
            new System.Reactive.Subjects.Subject<IList>();

        /// <summary>
        /// Set once by Dispose(bool); it also makes the incremental-loading handler return
        /// immediately.
        /// </summary>
        protected bool disposed = false;

        public DordenorGridView()
        {
            // The control subscribes to its own event, so every cell reported through
            // SendCellAppearing is also checked for incremental loading, alongside any outside
            // handlers.
            ItemAppearing += NativeGridView_ItemAppearing;
        }

        public IIGVProvider? GridViewProvider
        {
            get => this.gridViewProvider;
            // After a real change, a pending scroll is replayed without animation and then
            // cleared, so it runs at most once; if the new value is null, the null-conditional
            // call does nothing but the pending index is still dropped.
            set
            {
                if (Equals(this.gridViewProvider, value))
                    return;

                this.gridViewProvider = value;
                OnPropertyChanged();

                if (!initialIndex.HasValue)
                    return;

                GridViewProvider?.ScrollToItemWithIndex(initialIndex.Value, false);
                initialIndex = null;
            }
        }

        /// <summary>
        /// This Observable is fired when the index of the item in the middle of the grid changes.
        /// </summary>
        public IObservable<int> OnMiddleIndexUpdated =>
            this.onMiddleIndexUpdated;
        
        public IObservable<IList> OnItemsSourceReady =>
            this.onItemsSourceReady;

        /// <summary>
        /// Only a changed value reaches OnMiddleIndexUpdated, and it is published after
        /// PropertyChanged is raised.
        /// </summary>
        public int IndexOfItemAtMiddle
        {
            get => this.indexOfItemAtMiddle;
            set
            {
                if (this.indexOfItemAtMiddle == value)
                    return;

                this.indexOfItemAtMiddle = value;
                OnPropertyChanged();
                this.onMiddleIndexUpdated.OnNext(this.indexOfItemAtMiddle);
            }
        }

        public bool CalculateMiddleItem
        {
            get => (bool)GetValue(CalculateMiddleItemProperty);
            // Like the setters below, this compares before writing; a binding or XAML value
            // applied through the BindableProperty goes straight to SetValue and skips this
            // comparison and the explicit OnPropertyChanged call.
            set
            {
                if (CalculateMiddleItem == value)
                    return;

                SetValue(CalculateMiddleItemProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand IncrementalLoadingCommand
        {
            get => (ICommand)GetValue(IncrementalLoadingCommandProperty);
            set
            {
                if (Equals(IncrementalLoadingCommand, value))
                    return;

                SetValue(IncrementalLoadingCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public int IncrementalLoadingExecutionIndex
        {
            get => (int)GetValue(IncrementalLoadingExecutionIndexProperty);
            set
            {
                if (IncrementalLoadingExecutionIndex == value)
                    return;

                SetValue(IncrementalLoadingExecutionIndexProperty, value);
                OnPropertyChanged();
            }
        }

        public object IncrementalLoadingCommandParameter
        {
            get => GetValue(IncrementalLoadingCommandParameterProperty);
            set
            {
                if (Equals(IncrementalLoadingCommandParameter, value))
                    return;

                SetValue(IncrementalLoadingCommandParameterProperty, value);
                OnPropertyChanged();
            }
        }

        public bool HasMoreItems
        {
            get => (bool)GetValue(HasMoreItemsProperty);
            set
            {
                if (HasMoreItems == value)
                    return;

                SetValue(HasMoreItemsProperty, value);
                OnPropertyChanged();
            }
        }

        public IList? ItemsSource
        {
            get => (IList?)GetValue(ItemsSourceProperty);
            set
            {
                if (Equals(ItemsSource, value))
                    return;

                SetValue(ItemsSourceProperty, value);
                OnPropertyChanged();
            }
        }

        public DataTemplate? ItemTemplate
        {
            get => (DataTemplate?)GetValue(ItemTemplateProperty);
            set
            {
                if (Equals(ItemTemplate, value))
                    return;

                SetValue(ItemTemplateProperty, value);
                OnPropertyChanged();
            }
        }

        public double RowSpacing
        {
            get => (double)GetValue(RowSpacingProperty);
            set
            {
                if (RowSpacing == value)
                    return;

                SetValue(RowSpacingProperty, value);
                OnPropertyChanged();
            }
        }

        public double ColumnSpacing
        {
            get => (double)GetValue(ColumnSpacingProperty);
            set
            {
                if (ColumnSpacing == value)
                    return;

                SetValue(ColumnSpacingProperty, value);
                OnPropertyChanged();
            }
        }

        public int MaxItemsPerRow
        {
            get => (int)GetValue(MaxItemsPerRowProperty);
            set
            {
                if (MaxItemsPerRow == value)
                    return;

                SetValue(MaxItemsPerRowProperty, value);
                OnPropertyChanged();
            }
        }

        public int MaxItemsPerColumn
        {
            get => (int)GetValue(MaxItemsPerColumnProperty);
            set
            {
                if (MaxItemsPerColumn == value)
                    return;

                SetValue(MaxItemsPerColumnProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsScrollEnabled
        {
            get => (bool)GetValue(IsScrollEnabledProperty);
            set
            {
                if (IsScrollEnabled == value)
                    return;

                SetValue(IsScrollEnabledProperty, value);
                OnPropertyChanged();
            }
        }

        public double ItemWidth
        {
            get => (double)GetValue(ItemWidthProperty);
            set
            {
                if (ItemWidth == value)
                    return;

                SetValue(ItemWidthProperty, value);
                OnPropertyChanged();
            }
        }

        public double ItemHeight
        {
            get => (double)GetValue(ItemHeightProperty);
            set
            {
                if (ItemHeight == value)
                    return;

                SetValue(ItemHeightProperty, value);
                OnPropertyChanged();
            }
        }

        public Thickness ContentPadding
        {
            get => (Thickness)GetValue(ContentPaddingProperty);
            set
            {
                if (Equals(ContentPadding, value))
                    return;

                SetValue(ContentPaddingProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsHorizontal
        {
            get => (bool)GetValue(IsHorizontalProperty);
            set
            {
                if (IsHorizontal == value)
                    return;

                SetValue(IsHorizontalProperty, value);
                OnPropertyChanged();
            }
        }

        public IGVCellHeightExpandBehavior CellHeightExpandBehavior
        {
            get => (IGVCellHeightExpandBehavior)GetValue(CellHeightExpandBehaviorProperty);
            set
            {
                if (CellHeightExpandBehavior == value)
                    return;

                SetValue(CellHeightExpandBehaviorProperty, value);
                OnPropertyChanged();
            }
        }

        public IGVLayoutType LayoutType
        {
            get => (IGVLayoutType)GetValue(LayoutTypeProperty);
            set
            {
                if (LayoutType == value)
                    return;

                SetValue(LayoutTypeProperty, value);
                OnPropertyChanged();
            }
        }

        public IGVCellSizeMode CellSizeMode
        {
            get => (IGVCellSizeMode)GetValue(CellSizeModeProperty);
            set
            {
                if (CellSizeMode == value)
                    return;

                SetValue(CellSizeModeProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsDeepChildrenMeasureEnabled
        {
            get => (bool)GetValue(IsDeepChildrenMeasureEnabledProperty);
            set
            {
                if (IsDeepChildrenMeasureEnabled == value)
                    return;

                SetValue(IsDeepChildrenMeasureEnabledProperty, value);
                OnPropertyChanged();
            }
        }

        public void ReloadData()
        {
            GridViewProvider?.ReloadData();
        }

        /// <summary>
        /// Without a provider only the latest index is kept, and the animated flag is not stored,
        /// so the replay in the GridViewProvider setter is always unanimated.
        /// </summary>
        public void ScrollToItemWithIndex(int index, bool animated)
        {
            if (GridViewProvider != null)
            {
                GridViewProvider.ScrollToItemWithIndex(index, animated);
            }
            else
            {
                initialIndex = index;
            }
        }

        public event EventHandler<ItemVisibilityEventArgs> ItemAppearing;

        #region Interface implementations

        /// <summary>
        /// The provider passes the shown cell's item here; it becomes e.Item, and incremental
        /// loading triggers only if it is the same object reference held in ItemsSource.
        /// </summary>
        void IIGVItemsAppearing.SendCellAppearing(object cell)
        {
            ItemAppearing?.Invoke(this, new ItemVisibilityEventArgs(cell));
        }

        #endregion

        private void NativeGridView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Any missing piece (no more items, no source, no command, no args, or a disposed
            // control) ends the check before any index math.
            if (!HasMoreItems || ItemsSource == null || IncrementalLoadingCommand == null || e == null || disposed)
                return;

            // With 20 items and an execution index of 3 this gives 20 - 1 - 3 = 16; with an index
            // of 19, 19 + 1 >= 20 selects 19, the last item.
            var nextItemToInvokeIncrementalLoading = IncrementalLoadingExecutionIndex + 1 >= ItemsSource.Count
                ? ItemsSource.Count - 1
                : ItemsSource.Count - 1 - IncrementalLoadingExecutionIndex;

            var invocationItem = ItemsSource?[nextItemToInvokeIncrementalLoading];
            // The != operator compares object references here. HasMoreItems is tested again
            // because CanExecute may have changed state.
            if (e.Item != invocationItem
                || !IncrementalLoadingCommand.CanExecute(IncrementalLoadingCommandParameter)
                || !HasMoreItems)
                return;

            // Cleared before dispatching, so later appearances of the same item cannot queue a
            // second run; with the TwoWay binding the false value also flows back to the bound
            // source.
            HasMoreItems = false;

            // Posted rather than run inline, so the command executes after this handler returns,
            // with the command and parameter read at that later moment.
            Device.BeginInvokeOnMainThread(() =>
            {
                IncrementalLoadingCommand?.Execute(IncrementalLoadingCommandParameter);
            });
        }


        #region Disposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Safe to call repeatedly: the disposed flag makes later calls no-ops. The managed branch
        /// detaches the self-subscription and completes each subject before disposing it, so
        /// subscribers receive OnCompleted.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                this.ItemAppearing -= NativeGridView_ItemAppearing;
                this.onMiddleIndexUpdated.OnCompleted();
                this.onMiddleIndexUpdated.Dispose();
                this.onItemsSourceReady.OnCompleted();
                this.onItemsSourceReady.Dispose();
            }

            disposed = true;
        }

        #endregion

        #region IScrollAwareElement

        public event EventHandler? OnStartScroll;
        public event EventHandler? OnStopScroll;
        public event EventHandler<ControlScrollEventArgs>? OnScroll;

        /// <summary>
        /// Packs the scroll delta and current Y offset into one ControlScrollEventArgs for OnScroll
        /// subscribers.
        /// </summary>
        public void RaiseOnScroll(float delta, float currentY)
        {
            var controlScrollEventArgs = new ControlScrollEventArgs(delta, currentY);
            OnScroll?.Invoke(this, controlScrollEventArgs);
        }

        public void RaiseOnStartScroll()
        {
            OnStartScroll?.Invoke(this, new EventArgs());
        }

        public void RaiseOnStopScroll()
        {
            OnStopScroll?.Invoke(this, new EventArgs());
        }

        /* This function assumes IsHorizontal == true. */
        public int CalculateHorizontalRowSpan()
        {
            // A cap of 3 gives 3 rows; -1 or 0 gives 1.
            if (this.MaxItemsPerColumn <= 0)
                return 1;
            
            return MaxItemsPerColumn;
        }
        
        /* This function assumes IsHorizontal == false. */
        public int CalculateVerticalRowSpan()
        {
            // Fits as many ItemWidth columns as the current Width allows after horizontal padding,
            // limited by MaxItemsPerRow.
            return CalculateSpanCount(this.Width, ContentPadding.Left, ContentPadding.Right, ItemWidth, ColumnSpacing, MaxItemsPerRow);
        }

        public double CalculateHeightRequest(double itemHeight)
        {
            // With 2 rows, item height 100, RowSpacing 10 and padding 5 top and bottom, the result
            // is 200 + 10 + 10 = 220.
            var rowSpan = CalculateHorizontalRowSpan();
            return rowSpan*itemHeight + (rowSpan-1)*RowSpacing + ContentPadding.Top + ContentPadding.Bottom;
        }

        public void UpdateGridViewToItemHeight(double newHeight)
        {
            // Runs before the control has a height (Height <= 1) or when a positive item height
            // arrives; Math.Max keeps the request from dropping below the ItemHeight-based size,
            // so a new height of 80 with ItemHeight 100 still requests the 100-based value.
            if (this.IsHorizontal && (this.Height <= 1 || newHeight > 0))
            {
                var newHeightRequest = CalculateHeightRequest(newHeight);
                var defaultHeightRequest = CalculateHeightRequest(ItemHeight);
                this.HeightRequest = Math.Max(defaultHeightRequest, newHeightRequest);
            }

            // Runs only before the control has a width. With Width <= 1 the span is
            // MaxItemsPerRow, or 1 when it is -1; a cap of 3 with ItemWidth 100, ColumnSpacing 10
            // and no padding requests 320.
            if (this.Width <= 1 && !this.IsHorizontal)
            {
                var rowSpan = CalculateVerticalRowSpan();
                this.WidthRequest = rowSpan*ItemWidth + (rowSpan-1)*ColumnSpacing + ContentPadding.Left + ContentPadding.Right;
            }
        }

        public double CalculateRemainingWidth()
        {
            var rowSpan = CalculateVerticalRowSpan();
            // Uses the larger of the actual and requested widths. A Width of 350 with no padding
            // and 3 columns of 100 spaced by 10 leaves 350 - 320 = 30.
            return Math.Max(this.Width, this.WidthRequest) - ContentPadding.Left - ContentPadding.Right - (rowSpan * ItemWidth + (rowSpan - 1) * ColumnSpacing);
        }

        public double CalculateRemainingHeight()
        {
            var rowSpan = CalculateHorizontalRowSpan();
            // The same leftover calculation along the vertical axis, using the row span from
            // MaxItemsPerColumn and RowSpacing.
            return Math.Max(this.Height, this.HeightRequest) - ContentPadding.Top - ContentPadding.Bottom - (rowSpan * ItemHeight + (rowSpan - 1) * RowSpacing);
        }

        #endregion

        #region IIGVScrollable

        public event EventHandler<int> OnAppearing;
        /// <summary>
        /// Forwards the given Y position unchanged to OnAppearing subscribers.
        /// </summary>
        public void SetScrollYOnAppearing(int positionY)
        {
            OnAppearing?.Invoke(this, positionY);
        }

        #endregion

        private int CalculateSpanCount(double elementSize, double paddingStart, double paddingEnd, double itemSize, double itemSpacing, int maxSpanCount)
        {
            // n items need n*size + (n-1)*spacing, so adding one spacing to the free length and
            // dividing by size + spacing gives the largest n that fits; 350 wide with 10 padding
            // on each side, size 100 and spacing 10 gives floor(340 / 110) = 3.
            var result = (int)Math.Floor(
                (elementSize - paddingStart - paddingEnd + itemSpacing)
                / (itemSize + itemSpacing));

            // At least one item per line, even when the space is narrower than a single item or
            // not yet measured.
            result = result > 1 ? result : 1;

            // A cap other than -1 replaces the computed count when it is no larger or when the
            // element is unmeasured: a computed 3 with a cap of 5 stays 3 at Width 350 but becomes
            // 5 at Width 0, while a cap of 2 always gives 2.
            if (maxSpanCount != -1
                && (maxSpanCount <= result || elementSize <= 1))
            {
                result = maxSpanCount;
                if (elementSize <= 1)
                    result = maxSpanCount;
            }

            return result;
        }
    }
}
