/*
 * The platform side of a grid view: reloads its data and scrolls to an item.
 */
namespace Dordenor.Sdk.XF.DordenorGridViewControl
{
    public interface IIGVProvider
    {
        void ReloadData();

        void ScrollToItemWithIndex(int index, bool animated);
    }
}
