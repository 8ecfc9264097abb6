/*
 * A grid view told by its platform side that a cell has appeared.
 */
namespace Dordenor.Sdk.XF.DordenorGridViewControl
{
    public interface IIGVItemsAppearing
    {
        void SendCellAppearing(object cell);
    }
}
