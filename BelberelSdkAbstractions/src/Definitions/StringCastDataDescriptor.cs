/*
 * Describes a cast metadata entry written as a string under the given key.
 */
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Definitions
{
	public class StringCastDataDescriptor : ICastDataDescriptor
	{
		public StringCastDataDescriptor(string key)
		{
			this.Key = key;
		}

		public CastMetadataKind CastMetadataKind => CastMetadataKind.String;

		public string Key { get; }
	}
}
