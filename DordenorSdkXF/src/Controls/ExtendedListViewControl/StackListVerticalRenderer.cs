/*
 * Vertical variant of the stack renderer, which stacks items from top to bottom and sizes virtual
 * cells by height. RenderOnScroll walks items from the top and replaces ListPlaceholder children
 * with cells from list.ViewCells until the summed heights pass the visible height plus
 * VirtualizationWindow extra screens below ScrollY.
 */
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Controls.ExtendedListViewControl
{
    public class StackListVerticalRenderer : StackListRenderer
    {
        /// <summary>
        /// Screen height in device-independent units, captured once.
        /// </summary>
        private readonly double scrollHeight;

        public StackListVerticalRenderer(ExtendedListView list)
            : base(list)
        {
            scrollHeight = this.list.ScreenDimensionsManager.ScreenHeightDIu;
        }

        public override void RenderOnScroll(ScrolledEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // Scrolling up only records the position and renders nothing.
            var scrollingUp = lastScrollData != null && e.ScrollY < lastScrollData.ScrollY;
            lastScrollData = e;

            if (scrollingUp)
            {
                return;
            }

            // With window 1, Height 800 and ScrollY 0 the limit is 1600; 100-high items with
            // spacing 10 add 110 each, so the loop stops after the 15th item (1650).
            double lowerVisualizedLimit = (list.VirtualizationWindow + 1) * list.Height + e.ScrollY;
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
                // Uses the first child's laid-out height when it is positive, otherwise its
                // HeightRequest, and keeps that value.
                virtualizedItemSize = stackLayout.Children[0].Height > 0 ? stackLayout.Children[0].Height : stackLayout.Children[0].HeightRequest;
            }
        }

        protected override bool CheckUseVirtualCell()
        {
            // Virtual cells are used only once the content is at least (1 + VirtualizationWindow)
            // screen heights tall and an item height is known; with window 1 on an 800-high
            // screen, that is 1600 or more.
            var contentHeight = list.Content?.Height ?? 0;

            return list.VirtualizationMode != ListVirtualizationMode.Off
                   && scrollHeight >= 0
                   && contentHeight >= (1 + list.VirtualizationWindow) * scrollHeight
                   && virtualizedItemSize >= 0;
        }

        protected override ViewCell CreateVirtualViewCell(double size)
        {
            return list.CreateVirtualVerticalViewCell(size);
        }

        protected override StackOrientation SelectedStackOrientation => StackOrientation.Vertical;
    }
}
