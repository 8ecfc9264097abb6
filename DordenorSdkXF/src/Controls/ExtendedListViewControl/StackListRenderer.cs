/*
 * Shared logic for single-line stack lists. ResetAsync sets the scroll orientation, installs a new
 * StackLayout and fills it. The collection-change handlers keep stackLayout.Children aligned index
 * for index with ItemsSource. Layout changes are queued on the main thread, while the choice
 * between a real cell from list.ViewCells and a virtual cell is made before queuing. Subclasses
 * supply the orientation, how the first child is measured, when virtual cells apply, how virtual
 * cells are built, and the scroll handler that replaces ListPlaceholder children.
 */
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Controls.ExtendedListViewControl
{
    public abstract class StackListRenderer : IListRenderer
    {
        protected readonly ExtendedListView list;
        protected StackLayout stackLayout;
        /// <summary>
        /// Measured size of one item along the stack direction; it is -1 until the first added
        /// child is measured, and ResetAsync resets it.
        /// </summary>
        protected double virtualizedItemSize = -1;
        protected ScrolledEventArgs lastScrollData;

        protected abstract StackOrientation SelectedStackOrientation { get; }

        public StackListRenderer(ExtendedListView list)
        {
            this.list = list;
        }

        public void Add(NotifyCollectionChangedEventArgs e)
        {
            // New items go to consecutive indexes from NewStartingIndex, so the queued inserts run
            // in order.
            int newIndex = e.NewStartingIndex;

            foreach (var item in e.NewItems)
            {
                InsertItem(newIndex);
                newIndex++;
            }
        }

        public void Move(NotifyCollectionChangedEventArgs e)
        {
            int newIndex = e.NewStartingIndex;
            int oldIndex = e.OldStartingIndex;

            foreach (var item in e.NewItems)
            {
                var view = stackLayout.Children[oldIndex];

                if (oldIndex != newIndex)
                {
                    stackLayout.Children.RemoveAt(oldIndex);
                    stackLayout.Children.Insert(newIndex, view);
                }

                newIndex++;
                oldIndex++;
            }

            RenderOnScroll(lastScrollData);
        }

        public void Remove(NotifyCollectionChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Removing at the same index repeatedly drops the whole run, since later children
                // shift down after each removal.
                foreach (var item in e.OldItems)
                {
                    stackLayout.Children.RemoveAt(e.OldStartingIndex);
                }
            });

            RenderOnScroll(lastScrollData);
        }

        public void Replace(NotifyCollectionChangedEventArgs e)
        {
            int index = e.NewStartingIndex;

            foreach (var item in e.NewItems)
            {
                // Replaced slots get the same choice of cell as added items.
                var viewCell = GetViewCell(index);
                // Copied so the queued lambda targets this slot after index advances.
                var itemIndex = index;

                Device.BeginInvokeOnMainThread(() =>
                {
                    stackLayout.Children[itemIndex] = viewCell.View;
                });

                index++;
            }

            RenderOnScroll(lastScrollData);
        }

        public async Task ResetAsync()
        {
            // The scroll direction follows the subclass orientation, so scrolling and stacking
            // agree.
            list.Orientation = SelectedStackOrientation == StackOrientation.Vertical ? ScrollOrientation.Vertical : ScrollOrientation.Horizontal;
            stackLayout = new StackLayout() { Spacing = list.Spacing, Orientation = SelectedStackOrientation };
            list.Content = stackLayout;
            // Cleared so the size is measured again from the first child of the new layout.
            virtualizedItemSize = -1;

            if (list.ItemsSource.Count > 0)
            {
                await Task.Delay(60);
                int viewIndex = 0;
                foreach (var item in list.ItemsSource)
                {
                    AddItem(viewIndex);
                    viewIndex++;
                }
            }

            if (list.LoadedCommand != null)
            {
                list.LoadedCommand.Execute(list.LoadedCommandParameter);
            }
        }

        public abstract void RenderOnScroll(ScrolledEventArgs e);

        protected void AddItem(int index)
        {
            // The cell is chosen and added on the main thread, so CheckUseVirtualCell sees the
            // size and content left by the earlier queued adds.
            Device.BeginInvokeOnMainThread(() =>
            {
                var viewCell = GetViewCell(index);
                stackLayout.Children.Add(viewCell.View);
                // Measuring after adding lets the first added child set virtualizedItemSize; later
                // calls keep that value.
                SetItemSize();
            });
        }

        protected void InsertItem(int index)
        {
            var viewCell = GetViewCell(index);

            Device.BeginInvokeOnMainThread(() =>
            {
                stackLayout.Children.Insert(index, viewCell.View);
                SetItemSize();
            });
        }

        protected abstract void SetItemSize();

        protected abstract bool CheckUseVirtualCell();

        protected ViewCell GetViewCell(int index)
        {
            if (!CheckUseVirtualCell())
            {
                return list.ViewCells[index];
            }

            return CreateVirtualViewCell(virtualizedItemSize);
        }

        protected abstract ViewCell CreateVirtualViewCell(double size);
    }
}
