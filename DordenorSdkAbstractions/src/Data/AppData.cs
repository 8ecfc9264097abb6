/*
 * Base of the data an SDK part keeps while the app runs.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public class AppData
    {
    }
}
