/*
 * Holds one codename-identified group of search tiles, with an optional count that is set
 * separately from the Tiles list.
 */
using System.Collections.Generic;

using Dordenor.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Abstractions.DataModels
{
	public class SearchGroupDataModel : BaseDataModel
	{
		public string GroupCodename { get; set; }
		public int? TilesCount { get; set; }
		public List<BaseTileDataModel> Tiles { get; set; }
		public bool IsFuzzySearch { get; set; }
	}
}
