/*
 * Describes one cast metadata entry by its key and value kind.
 */
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Definitions
{
	public interface ICastDataDescriptor
	{
		CastMetadataKind CastMetadataKind { get; }

		string Key { get; }
	}
}
