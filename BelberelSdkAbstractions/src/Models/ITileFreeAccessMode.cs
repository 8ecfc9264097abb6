/*
 * A single settable flag that marks a tile as free access.
 */
namespace Belberel.Sdk.Abstractions.Models
{
	public interface ITileFreeAccessMode
	{
		bool IsFreeAccess { get; set; }
	}
}
