/*
 * Lists loaded assemblies and reads their file versions.
 */
using System;
using System.Reflection;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IAssemblyService
    {
        Assembly GetExecutingAssembly();

        Assembly[] GetAssemblies();

        Assembly[] GetAssemblies(Func<Assembly, bool> whereFilter);

        string GetAssemblyFileVersion(Assembly assembly);
    }
}
