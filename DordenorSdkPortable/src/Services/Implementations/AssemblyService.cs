using Dordenor.Sdk.Abstractions.Services;
using System;
using System.Linq;
using System.Reflection;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    /// <summary>
    /// Assembly service
    /// </summary>
    public class AssemblyService : IAssemblyService
    {
        /// <summary>
        /// Gets executing assemlby
        /// </summary>
        /// <returns>Executing assembly</returns>
        public Assembly GetExecutingAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }

        /// <summary>
        /// Gets all assemblies
        /// </summary>
        /// <returns>List of assemblies</returns>
        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        /// <summary>
        /// Gets all assemblies
        /// </summary>
        /// <param name="whereFilter">Filter function</param>
        /// <returns>List of assemblies</returns>
        public Assembly[] GetAssemblies(Func<Assembly, bool> whereFilter)
        {
            return GetAssemblies().Where(whereFilter).ToArray();
        }

        /// <summary>
        /// Gets assembly version
        /// </summary>
        /// <param name="assembly">Assembly</param>
        /// <returns>Assembly version</returns>
        public string GetAssemblyFileVersion(Assembly assembly)
        {
            try
            {
                var targetAttribute = assembly.CustomAttributes
                                              .FirstOrDefault(a => a.AttributeType == typeof(AssemblyFileVersionAttribute));
                var fileVersion = targetAttribute?.ConstructorArguments.FirstOrDefault().Value?.ToString();

                if (fileVersion == null)
                {
                    fileVersion = assembly.GetName().Version.ToString();
                }

                return fileVersion;
            }
            catch (Exception)
            {
                return "6.6.6.6";
            }
        }
    }
}
