/*
 * How grid cells grow in height.
 */
namespace Dordenor.Sdk.XF.DordenorGridViewControl
{
    public enum IGVCellHeightExpandBehavior
    {
        NoExpand
    }
}
