/*
 * Describes one publication window, from From to To, for a single platform codename.
 */
using System;

using Dordenor.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Abstractions.DataModels
{
	public class PublicationPeriodDataModel : BaseDataModel
	{
		public DateTimeOffset From { get; set; }
		public string PlatformCodename { get; set; }
		public DateTimeOffset To { get; set; }
	}
}
