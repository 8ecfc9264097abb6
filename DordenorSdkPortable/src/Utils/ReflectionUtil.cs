using System;
using System.Linq;
using System.Reflection;

namespace Dordenor.Sdk.Portable.Utils
{
	/// <summary>
	/// Reflection util class
	/// </summary>
	public static class ReflectionUtil
	{
		/// <summary>
		/// Gets the assemblies.
		/// </summary>
		/// <returns>The assemblies.</returns>
		/// <param name="whereFilter">Where filter.</param>
		public static Assembly[] GetAssemblies(Func<Assembly, bool> whereFilter)
		{
			object domain = typeof(string).GetTypeInfo().Assembly.GetType("System.AppDomain")
				.GetRuntimeProperty("CurrentDomain").GetMethod.Invoke(null, new object[] { });
			Assembly[] assemblies = domain.GetType().GetRuntimeMethod("GetAssemblies", new Type[] { }).Invoke(domain, new object[] { }) as Assembly[];

			if (whereFilter != null)
            {
				assemblies = assemblies.Where(whereFilter).ToArray();
			}

			return assemblies;
		}

		/// <summary>
		/// Gets the assemblies.
		/// </summary>
		/// <returns>The assemblies.</returns>
		public static Assembly[] GetAssemblies()
		{
			return GetAssemblies(null);
		}

		public static object GetPropertyValue(object src, string propName)
		{
			return src.GetType().GetRuntimeProperty(propName).GetValue(src, null);
		}
	}
}
