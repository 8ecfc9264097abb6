/*
 * Reads an embedded resource from the given assembly as JSON and deserializes it to T with a
 * default Json.NET serializer, disposing the readers and stream when done.
 */
using System;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;

namespace Dordenor.Sdk.Portable.Utils
{
	public static class FileUtil
	{
		public static T ReadJObjectFromResource<T>(Assembly assembly, string resourcePath)
		{
			T result;
			JsonSerializer serializer = new JsonSerializer();

			try
			{
				using (Stream stream = assembly.GetManifestResourceStream(resourcePath))
				{
					using (StreamReader reader = new StreamReader(stream))
					{
						using (JsonTextReader jreader = new JsonTextReader(reader))
						{
							result = serializer.Deserialize<T>(jreader);
						}
					}
				}
			}
			catch (Exception)
			{
				// Rethrowing keeps the original exception and its stack. A missing resource yields
				// a null stream, which makes StreamReader throw ArgumentNullException.
				throw;
			}

			return result;
		}
	}
}
