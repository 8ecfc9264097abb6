/*
 * Age-rating display settings: an enable switch, per-platform font families, and a
 * string-to-string ratings map.
 */
using System.Collections.Generic;

namespace Belberel.Sdk.Abstractions.Data.AgeRating
{
	public interface IAgeRatingConfiguration
	{
		bool IsAgeRatingEnabled { get; }

		string AndroidFontFamily { get; }

		string IosFontFamily { get; }

		Dictionary<string, string> AgeRatingsMap { get; }
	}
}
