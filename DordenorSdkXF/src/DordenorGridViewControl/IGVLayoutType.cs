/*
 * How a grid view lays out its cells.
 */
namespace Dordenor.Sdk.XF.DordenorGridViewControl
{
    public enum IGVLayoutType
    {
        Linear
    }
}
