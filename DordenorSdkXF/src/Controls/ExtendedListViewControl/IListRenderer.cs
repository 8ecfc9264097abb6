/*
 * Lays out the cells of an ExtendedListView and follows changes of its items and scroll offset.
 */
using System.Collections.Specialized;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Controls.ExtendedListViewControl
{
    public interface IListRenderer
    {
        void Add(NotifyCollectionChangedEventArgs e);

        void Move(NotifyCollectionChangedEventArgs e);

        void Remove(NotifyCollectionChangedEventArgs e);

        void Replace(NotifyCollectionChangedEventArgs e);

        Task ResetAsync();

        void RenderOnScroll(ScrolledEventArgs e);
    }
}
