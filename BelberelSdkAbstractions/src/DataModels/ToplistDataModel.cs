/*
 * Names a toplist by codename together with an ordering number.
 */
using Dordenor.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Abstractions.DataModels
{
	public class ToplistDataModel : BaseDataModel
	{
		public string Codename { get; set; }
		public int OrderNumber { get; set; }
	}
}
