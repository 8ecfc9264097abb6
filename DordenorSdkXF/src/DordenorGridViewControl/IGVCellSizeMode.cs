/*
 * How a grid view sizes its cells.
 */
namespace Dordenor.Sdk.XF.DordenorGridViewControl
{
    public enum IGVCellSizeMode
    {
        Static
    }
}
