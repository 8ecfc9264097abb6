/*
 * Collects search groups and tags for one result; IsFuzzySearch appears both here and on each
 * group, set independently.
 */
using System.Collections.Generic;

using Dordenor.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Abstractions.DataModels
{
	public class SearchResultDataModel : BaseDataModel
	{
		public List<SearchGroupDataModel> SearchGroups {get;set;}
		public List<string> Tags { get; set; }
		public bool IsFuzzySearch { get; set; }
	}
}
