/*
 * Groups programs under one channel codename; the base type also admits ProgramDataModel entries.
 */
using System.Collections.Generic;

using Dordenor.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Abstractions.DataModels
{
	public class ProgramsForChannelsDataModel : BaseDataModel
	{
		public string ChannelCodename { get; set; }
		public IEnumerable<BaseProgramDataModel> Programs { get; set; }
	}
}
