/*
 * Carries data for one image: its URL, role, type and description, an optional pixel size, a main
 * flag and an external identifier.
 */
using Dordenor.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Abstractions.DataModels
{
	public class ImageDataModel : BaseDataModel
	{
		public string Role { get; set; }
		public string Url { get; set; }
		public string Description { get; set; }
		public bool IsMain { get; set; }
		/// <summary>
		/// Width and Height are nullable, so an unset dimension is null rather than zero.
		/// </summary>
		public int? Width { get; set; }
		public int? Height { get; set; }
		public string Type { get; set; }
		public string ExternalId { get; set; }
	}
}
