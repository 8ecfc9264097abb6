/*
 * Lists the loaded assemblies with their versions and offers error-writing helpers that break
 * exceptions and multiline text into single lines. GetModules needs AppContainer.Container to be
 * set, because it opens a lifetime scope on it to resolve IAssemblyService.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;
using System.Linq;
using System.Reflection;

namespace Dordenor.Sdk.Portable.Sentry.Utilities
{
    public static class SystemUtil
    {
        public static IDictionary<string, string> GetModules()
        {
            var result = new Dictionary<string, string>();

            using (var scope = AppContainer.Container.BeginLifetimeScope())
            {
                var assemblyService = scope.Resolve<IAssemblyService>();
                Func<Assembly, string> getVersion = (a) =>
                {
                    var version = default(string);
                    var assemblyNameLower = a.GetName().Name.ToLower();
                    // Assemblies whose lowercase name contains belberel or dordenor report the file
                    // version from the assembly service. All others report their assembly version.
                    if (assemblyNameLower.Contains("belberel") || assemblyNameLower.Contains("dordenor"))
                    {
                        version = assemblyService.GetAssemblyFileVersion(a);
                    }
                    else
                    {
                        version = a.GetName().Version.ToString();
                    }
                    return version;
                };
                // The Select runs lazily inside the foreach, so every version lookup happens while
                // the scope is still open.
                var assemblies = assemblyService.GetAssemblies().Select(a => new KeyValuePair<string, string>(a.GetName().Name, getVersion(a)));
                foreach (var assembly in assemblies)
                {
                    // When two assemblies share a name, the first one seen is kept. The cast to
                    // ICollection lets the pair be added as it is.
                    if (!result.ContainsKey(assembly.Key))
                    {
                        ((ICollection<KeyValuePair<string, string>>)result).Add(assembly);
                    }
                }
            }
            return result;
        }

        public static void WriteError(Exception exception)
        {
            if (exception == null)
            {
                return;
            }
            WriteError(exception.ToString());
        }

        public static void WriteError(string error)
        {
        }

        public static void WriteError(string description, string multilineData)
        {
            if (multilineData == null)
            {
                return;
            }
            // Splitting on both characters with empty entries removed stops a CRLF from creating
            // blank lines. If no lines remain, not even the description is written.
            var lines = multilineData.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length == 0)
            {
                return;
            }

            WriteError(description);
            foreach (var line in lines)
            {
                WriteError(line);
            }
        }
    }
}
