/*
 * How an ExtendedListView arranges its items.
 */
namespace Dordenor.Sdk.XF.Controls.ExtendedListViewControl
{
    public enum ListLayout
    {
        Vertical,
        Horizontal,
        Grid
    }
}
