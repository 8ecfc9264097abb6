/*
 * Where a module keeps its string files: the key they register under and their folder in the assembly.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public class StringFileDefinition
    {
        public string RegisterKey { get; set; }

        public string AssemblyPathToStringsDir { get; set; }
    }
}
