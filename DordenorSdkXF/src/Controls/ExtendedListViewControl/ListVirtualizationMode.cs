/*
 * Whether an ExtendedListView replaces far-off cells with placeholders.
 */
namespace Dordenor.Sdk.XF.Controls.ExtendedListViewControl
{
    public enum ListVirtualizationMode
    {
        Off,
        OnLoading
    }
}
