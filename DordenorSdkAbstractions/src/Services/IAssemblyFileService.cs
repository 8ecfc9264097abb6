/*
 * Reads a JSON file embedded in an assembly.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IAssemblyFileService
    {
        T LoadFileFromAssembly<T>(string assemmblyPath, string filename);
    }
}
