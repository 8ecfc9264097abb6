/*
 * Pairs a channel tile with a sequence of ProgramDataModel entries for that channel.
 */
using System.Collections.Generic;

using Dordenor.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Abstractions.DataModels
{
	public class NowOnTvChannelDataModel : BaseTileDataModel
	{
		public IEnumerable<ProgramDataModel> Programs { get; set; }
	}
}
