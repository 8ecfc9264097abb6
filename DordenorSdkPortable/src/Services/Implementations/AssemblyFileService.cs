using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Utils;
using System.Linq;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    /// <summary>
    /// Implements assembly file service
    /// </summary>
    public class AssemblyFileService : IAssemblyFileService
    {
        /// <summary>
        /// Loads a file as a JObject from the assembly resources.
        /// </summary>
        /// <typeparam name="T">The type of the file to be loaded</typeparam>
        /// <param name="assemmblyPath">The assembly path</param>
        /// <param name="filename">The file name</param>
        /// <returns>The deserialized JObject</returns>
        public T LoadFileFromAssembly<T>(string assemmblyPath, string filename)
        {
            T result = default(T);
            var assembly = ReflectionUtil.GetAssemblies(a => a.GetName().Name == assemmblyPath).FirstOrDefault();
            if (assembly != null)
            {
                result = FileUtil.ReadJObjectFromResource<T>(assembly, assemmblyPath + "." + filename);
            }

            return result;
        }
    }
}
