/*
 * Hands one object from one place to another under a key.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IDataTransferService
    {
        void SaveData(string key, object data);

        object TryReadAndDeleteData(string key);
    }
}
