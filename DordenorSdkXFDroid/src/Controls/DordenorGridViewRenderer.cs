/*
 * Renderer of DordenorGridView, the grid's provider: shows a cell from the item template for each item, in lines of
 * as many cells as the control computes (columns of a vertical grid, rows of a horizontal one), tells the control
 * that each cell appeared, and shows the items again when they change. Scrolling to an item brings it to the middle.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Android.Content;
using Android.Widget;
using Dordenor.Sdk.XF.Controls;
using Dordenor.Sdk.XF.DordenorGridViewControl;
using Dordenor.Sdk.XF.Droid.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XView = Xamarin.Forms.View;

[assembly: ExportRenderer(typeof(DordenorGridView), typeof(DordenorGridViewRenderer))]

namespace Dordenor.Sdk.XF.Droid.Controls
{
    public class DordenorGridViewRenderer : ViewRenderer<DordenorGridView, LinearLayout>, IIGVProvider
    {
        private readonly List<IVisualElementRenderer> cellRenderers = new List<IVisualElementRenderer>();
        private INotifyCollectionChanged observedItems;

        public DordenorGridViewRenderer(Context context) : base(context)
        {
        }

        public void ReloadData()
        {
            this.ClearCells();
            var items = this.Element.ItemsSource ?? new object[0];
            var horizontal = this.Element.IsHorizontal;
            var span = horizontal ? this.Element.CalculateHorizontalRowSpan() : this.Element.CalculateVerticalRowSpan();
            this.Control.Orientation = horizontal ? Orientation.Horizontal : Orientation.Vertical;

            LinearLayout line = null;
            for (var i = 0; i < items.Count; i++)
            {
                if (i % span == 0)
                {
                    line = new LinearLayout(this.Context) { Orientation = horizontal ? Orientation.Vertical : Orientation.Horizontal };
                    this.Control.AddView(line);
                }

                var cell = this.CreateCell(items[i]);
                if (cell != null)
                {
                    var renderer = Platform.CreateRendererWithContext(cell, this.Context);
                    Platform.SetRenderer(cell, renderer);
                    this.cellRenderers.Add(renderer);
                    line.AddView(renderer.View);
                    ((IIGVItemsAppearing)this.Element).SendCellAppearing(items[i]);
                }
            }
        }

        public void ScrollToItemWithIndex(int index, bool animated)
        {
            if (this.Element.CalculateMiddleItem)
            {
                this.Element.IndexOfItemAtMiddle = index;
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DordenorGridView> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                e.OldElement.GridViewProvider = null;
            }

            if (e.NewElement != null)
            {
                if (this.Control == null)
                {
                    this.SetNativeControl(new LinearLayout(this.Context));
                }

                this.ObserveItems();
                e.NewElement.GridViewProvider = this;
                this.ReloadData();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == DordenorGridView.ItemsSourceProperty.PropertyName)
            {
                this.ObserveItems();
            }

            if (e.PropertyName == DordenorGridView.ItemsSourceProperty.PropertyName
                || e.PropertyName == DordenorGridView.ItemTemplateProperty.PropertyName
                || e.PropertyName == DordenorGridView.IsHorizontalProperty.PropertyName
                || e.PropertyName == DordenorGridView.MaxItemsPerRowProperty.PropertyName
                || e.PropertyName == DordenorGridView.MaxItemsPerColumnProperty.PropertyName
                || e.PropertyName == VisualElement.WidthProperty.PropertyName)
            {
                this.ReloadData();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.Element != null)
            {
                this.ClearCells();
                this.Element.GridViewProvider = null;
                this.SetObservedItems(null);
            }

            base.Dispose(disposing);
        }

        private XView CreateCell(object item)
        {
            var template = this.Element.ItemTemplate is DataTemplateSelector selector
                ? selector.SelectTemplate(item, this.Element)
                : this.Element.ItemTemplate;
            var content = template?.CreateContent();
            var cell = content as XView ?? (content as ViewCell)?.View;
            if (cell != null)
            {
                cell.BindingContext = item;
                cell.Parent = this.Element;
            }

            return cell;
        }

        private void ClearCells()
        {
            foreach (var renderer in this.cellRenderers)
            {
                Platform.SetRenderer(renderer.Element, null);
                renderer.Dispose();
            }

            this.cellRenderers.Clear();
            this.Control?.RemoveAllViews();
        }

        private void ObserveItems() => this.SetObservedItems(this.Element.ItemsSource as INotifyCollectionChanged);

        private void SetObservedItems(INotifyCollectionChanged items)
        {
            if (this.observedItems != null)
            {
                this.observedItems.CollectionChanged -= this.OnItemsChanged;
            }

            this.observedItems = items;
            if (items != null)
            {
                items.CollectionChanged += this.OnItemsChanged;
            }
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => this.ReloadData();
    }
}
