/*
 * Contract that maps a database file name to a full file path.
 */
namespace Dordenor.Sdk.Portable.Services
{
    public interface ISqLiteService
    {
        string GetDbFilePath(string filename);
    }
}
