/*
 * Lays out the list's items in a Grid with list.GridColumnsNo equal-width columns, placing item
 * index i at column i % columns and row i / columns. ResetAsync builds a fresh grid and fills it.
 * Add, Move, Replace and Remove apply collection-change events to grid.Children, so that child
 * index always matches item index, and then recompute row and column positions. Cells come either
 * from list.ViewCells or, once the content is tall enough, as virtual cells of a measured height.
 * RenderOnScroll later swaps ListPlaceholder children for the real cells as the user scrolls down;
 * lastScrollData and virtualizedItemHeight are shared by all these calls.
 */
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Controls.ExtendedListViewControl
{
    public class GridListRenderer : IListRenderer
    {
        private readonly ExtendedListView list;
        /// <summary>
        /// Screen height in device-independent units, read once at construction;
        /// CheckUseVirtualCell compares the content height against multiples of it.
        /// </summary>
        private readonly double scrollHeight;
        private Grid grid;
        /// <summary>
        /// Height used for virtual cells and for the scroll sums; -1 means not yet measured, and
        /// SetItemSize fills it once from the first child.
        /// </summary>
        private double virtualizedItemHeight = -1;
        /// <summary>
        /// Last scroll event seen, used to detect upward scrolls and to rerun RenderOnScroll after
        /// collection changes.
        /// </summary>
        private ScrolledEventArgs lastScrollData;

        public GridListRenderer(ExtendedListView list)
        {
            this.list = list;

            scrollHeight = this.list.ScreenDimensionsManager.ScreenHeightDIu;
        }

        public void Add(NotifyCollectionChangedEventArgs e)
        {
            // Rows and columns are resized first, from the ItemsSource count that already includes
            // the new items.
            ManageGridLayout();

            // Appending at the end places items directly, and an earlier start index shifts later
            // children; a start index past the child count adds nothing.
            if (e.NewStartingIndex == grid.Children.Count)
            {
                AddItems(e);
                return;
            }

            if (e.NewStartingIndex < grid.Children.Count)
            {
                InsertItems(e);
            }
        }

        public void Move(NotifyCollectionChangedEventArgs e)
        {
            int newIndex = e.NewStartingIndex;
            int oldIndex = e.OldStartingIndex;

            foreach (var item in e.NewItems)
            {
                var view = grid.Children[oldIndex];

                if (oldIndex != newIndex)
                {
                    grid.Children.RemoveAt(oldIndex);
                    grid.Children.Insert(newIndex, view);
                }

                newIndex++;
                oldIndex++;
            }

            // Only children from the lower of the two start indexes onward change position, so
            // positions are recomputed from there.
            MoveItemsInGrid(e.NewStartingIndex > e.OldStartingIndex ? e.OldStartingIndex : e.NewStartingIndex);

            RenderOnScroll(lastScrollData);
        }

        public void Replace(NotifyCollectionChangedEventArgs e)
        {
            int index = e.NewStartingIndex;

            foreach (var item in e.NewItems)
            {
                // GetViewCell may return a virtual cell rather than the item's own cell, depending
                // on CheckUseVirtualCell.
                var viewCell = GetViewCell(index);
                SetViewGridPosition(viewCell.View, index);
                grid.Children[index] = viewCell.View;
                index++;
            }

            RenderOnScroll(lastScrollData);
        }

        public void Remove(NotifyCollectionChangedEventArgs e)
        {
            foreach (var item in e.OldItems)
            {
                // Each removal shifts the following children down, so removing at the same index
                // repeatedly drops the whole run; for example, two items at index 4 remove
                // children 4 and 5.
                grid.Children.RemoveAt(e.OldStartingIndex);
            }

            // Children after the removed run now sit earlier, so their row and column are
            // recomputed before the row count shrinks.
            MoveItemsInGrid(e.OldStartingIndex);

            ManageGridLayout();

            RenderOnScroll(lastScrollData);
        }

        public async Task ResetAsync()
        {
            // The grid is replaced rather than cleared, and it is assigned as Content before items
            // are added, so CheckUseVirtualCell measures the new grid.
            CreateGridLayout();
            list.Content = grid;

            if (list.ItemsSource.Count > 0)
            {
                await Task.Delay(30);
                // A null argument makes AddItems walk the whole ItemsSource from index 0.
                AddItems(null);
            }

            // LoadedCommand runs even when ItemsSource is empty.
            if (list.LoadedCommand != null)
            {
                list.LoadedCommand.Execute(list.LoadedCommandParameter);
            }
        }

        public void RenderOnScroll(ScrolledEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // Scrolling up only records the position; cells are filled in only when scrolling down
            // or staying level.
            var scrollingUp = lastScrollData != null && e.ScrollY < lastScrollData.ScrollY;
            lastScrollData = e;

            if (scrollingUp)
            {
                return;
            }

            // Items are filled until the summed row heights pass the viewport plus
            // VirtualizationWindow extra screens below the offset. With window 1, Height 800 and
            // ScrollY 200 the limit is 1800, so 150-high items with spacing 10 stop the loop after
            // 12 rows (1920).
            double lowerVisualizedLimit = (list.VirtualizationWindow + 1) * list.Height + e.ScrollY;
            double currentViewSize = 0d;

            int counter = 0;
            foreach (var item in list.ItemsSource)
            {
                // Copied each iteration so the queued lambda keeps this item's index after counter
                // moves on.
                var localItemIndex = counter;

                if (localItemIndex >= grid.Children.Count)
                {
                    return;
                }

                if (grid.Children[localItemIndex] is ListPlaceholder)
                {
                    var viewCell = list.ViewCells[localItemIndex];
                    // The swap is queued on the main thread because it changes the live layout.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetViewGridPosition(viewCell.View, localItemIndex);
                        grid.Children[localItemIndex] = viewCell.View;
                    });
                }

                // Height is added once per completed row, at its last column; with 3 columns that
                // is at indexes 2, 5, 8.
                if (((localItemIndex + 1) % list.GridColumnsNo) == 0)
                {
                    currentViewSize += virtualizedItemHeight + list.Spacing;
                    if (currentViewSize >= lowerVisualizedLimit)
                    {
                        return;
                    }
                }

                counter++;
            }
        }

        private void CreateGridLayout()
        {
            grid = new Grid() { ColumnSpacing = list.Spacing, RowSpacing = list.Spacing };

            ManageGridLayout();
        }

        private void ManageGridLayout()
        {
            // Columns are added or trimmed from the end until the count equals GridColumnsNo; only
            // one of the two loops runs, since the other difference is zero or negative.
            var colsNoDiff = list.GridColumnsNo - grid.ColumnDefinitions.Count;

            for (int i = 0; i < colsNoDiff; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            var colsNoDiffNeg = grid.ColumnDefinitions.Count - list.GridColumnsNo;

            for (int i = 0; i < colsNoDiffNeg; i++)
            {
                grid.ColumnDefinitions.RemoveAt(grid.ColumnDefinitions.Count - 1);
            }

            // The integer division happens before Floor, so 7 items in 3 columns give 2 rows.
            var rowsNo = (int)Math.Floor((double)(list.ItemsSource.Count / list.GridColumnsNo));

            var rowsNoDiff = rowsNo - grid.RowDefinitions.Count;

            for (int i = 0; i < rowsNoDiff; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition());
            }

            var rowsNoDiffNeg = grid.RowDefinitions.Count - rowsNo;
            for (int i = 0; i < rowsNoDiffNeg; i++)
            {
                grid.RowDefinitions.RemoveAt(grid.RowDefinitions.Count - 1);
            }
        }

        private void AddItems(NotifyCollectionChangedEventArgs e)
        {
            // With an event, numbering starts at its start index and only its new items are added.
            int itemRenderCounter = e?.NewStartingIndex ?? 0;

            var sourceList = e?.NewItems ?? list.ItemsSource;
            foreach (var item in sourceList)
            {
                // Called for each item so the height is taken as soon as a first child exists;
                // from then on GetViewCell may return virtual cells.
                SetItemSize();
                ViewCell viewCell = GetViewCell(itemRenderCounter);
                GridPosition gridPosition = GetGridPosition(itemRenderCounter);

                grid.Children.Add(viewCell.View, gridPosition.Column, gridPosition.Row);
                itemRenderCounter++;
            }
        }

        private void InsertItems(NotifyCollectionChangedEventArgs e)
        {
            int itemRenderCounter = e.NewStartingIndex;
            foreach (var item in e.NewItems)
            {
                SetItemSize();
                ViewCell viewCell = GetViewCell(itemRenderCounter);

                SetViewGridPosition(viewCell.View, itemRenderCounter);
                grid.Children.Insert(itemRenderCounter, viewCell.View);
                itemRenderCounter++;
            }

            // Children after the inserted run moved up by the run's length, so their positions are
            // recomputed.
            for (int i = itemRenderCounter; i < grid.Children.Count; i++)
            {
                View view = grid.Children[i];
                SetViewGridPosition(view, i);
            }
        }

        private GridPosition GetGridPosition(int counter)
        {
            int column = 0;
            int row = 0;

            // Index 0 stays at row 0, column 0. Otherwise index 7 with 3 columns gives column 1
            // and row 2, since the division is integer before Ceiling.
            if (counter != 0)
            {
                column = counter % list.GridColumnsNo;
                row = (int)Math.Ceiling((double)(counter / list.GridColumnsNo));
            }

            return new GridPosition(row, column);
        }

        private void SetViewGridPosition(View view, int index)
        {
            var gridPosition = GetGridPosition(index);
            view.SetValue(Grid.RowProperty, gridPosition.Row);
            view.SetValue(Grid.ColumnProperty, gridPosition.Column);
        }

        private void MoveItemsInGrid(int startIndex)
        {
            for (int i = startIndex; i < grid.Children.Count; i++)
            {
                View view = grid.Children[i];
                var gridPosition = GetGridPosition(i);
                view.SetValue(Grid.RowProperty, gridPosition.Row);
                view.SetValue(Grid.ColumnProperty, gridPosition.Column);
            }
        }

        private void SetItemSize()
        {
            if (virtualizedItemHeight < 0 && grid.Children.Count > 0)
            {
                virtualizedItemHeight = grid.Children[0].Height;
            }
        }

        private ViewCell GetViewCell(int index)
        {
            if (!CheckUseVirtualCell())
            {
                return list.ViewCells[index];
            }

            return list.CreateVirtualVerticalViewCell(virtualizedItemHeight);
        }

        private bool CheckUseVirtualCell()
        {
            // Virtual cells are used only when virtualization is on, the screen height is known,
            // the content already spans (1 + VirtualizationWindow) screens and an item height was
            // measured. With window 1 on an 800-high screen, that means content of 1600 or more.
            var contentHeight = list.Content?.Height ?? 0;

            return list.VirtualizationMode != ListVirtualizationMode.Off
                   && scrollHeight >= 0
                   && contentHeight >= (1 + list.VirtualizationWindow) * scrollHeight
                   && virtualizedItemHeight >= 0;
        }

        /// <summary>
        /// Immutable row and column pair returned by GetGridPosition.
        /// </summary>
        private class GridPosition
        {
            public GridPosition(int row, int column)
            {
                Row = row;
                Column = column;
            }

            public int Row { get; private set; }

            public int Column { get; private set; }
        }
    }
}
