/*
 * Horizontal variant of the stack renderer, which lays items out in a row and measures virtual
 * cells by width. RenderOnScroll walks items from left to right and replaces ListPlaceholder
 * children with cells from list.ViewCells until the summed widths pass the visible width plus
 * VirtualizationWindow extra screens beyond ScrollX.
 */
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Controls.ExtendedListViewControl
{
    public class StackListHorizontalRenderer : StackListRenderer
    {
        /// <summary>
        /// Screen width in device-independent units, captured once.
        /// </summary>
        private readonly double scrollWidth;

        public StackListHorizontalRenderer(ExtendedListView list)
            : base(list)
        {
            scrollWidth = this.list.ScreenDimensionsManager.ScreenWidthDIu;
        }

        public override void RenderOnScroll(ScrolledEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // Scrolling left only records the position and renders nothing.
            var scrollingUp = lastScrollData != null && e.ScrollX < lastScrollData.ScrollX;
            lastScrollData = e;

            if (scrollingUp)
            {
                return;
            }

            // With window 1, Width 400 and ScrollX 100 the limit is 900; 120-wide items with
            // spacing 8 add 128 each, so the loop stops after the 8th item (1024).
            double lowerVisualizedLimit = (list.VirtualizationWindow + 1) * list.Width + e.ScrollX;
            double currentViewSize = 0d;

            int counter = 0;
            foreach (var item in list.ItemsSource)
            {
                // Copied so each queued lambda keeps its own index.
                var localItemIndex = counter;

                if (localItemIndex >= stackLayout.Children.Count)
                {
                    return;
                }

                if (stackLayout.Children[localItemIndex] is ListPlaceholder)
                {
                    var viewCell = list.ViewCells[localItemIndex];

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        stackLayout.Children[localItemIndex] = viewCell.View;
                    });
                }

                currentViewSize += virtualizedItemSize + list.Spacing;

                if (currentViewSize >= lowerVisualizedLimit)
                {
                    return;
                }

                counter++;
            }
        }

        protected override void SetItemSize()
        {
            if (virtualizedItemSize < 0 && stackLayout.Children.Count > 0)
            {
                // Uses the first child's laid-out width when it is positive, otherwise its
                // WidthRequest, and keeps that value from then on.
                virtualizedItemSize = stackLayout.Children[0].Width > 0 ? stackLayout.Children[0].Width : stackLayout.Children[0].WidthRequest;
            }
        }

        protected override bool CheckUseVirtualCell()
        {
            // Virtual cells are used only once the content is at least (1 + VirtualizationWindow)
            // screen widths wide and an item width is known.
            var contentWidth = list.Content?.Width ?? 0;

            return list.VirtualizationMode != ListVirtualizationMode.Off
                   && scrollWidth >= 0
                   && contentWidth >= (1 + list.VirtualizationWindow) * scrollWidth
                   && virtualizedItemSize >= 0;
        }

        protected override ViewCell CreateVirtualViewCell(double size)
        {
            return list.CreateVirtualHorizontalViewCell(size);
        }

        protected override StackOrientation SelectedStackOrientation => StackOrientation.Horizontal;
    }
}
