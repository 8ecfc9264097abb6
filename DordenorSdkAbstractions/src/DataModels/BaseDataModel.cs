/*
 * Base of the models the SDK caches and maps.
 */
namespace Dordenor.Sdk.Abstractions.DataModels
{
    public class BaseDataModel
    {
    }
}
