/*
 * Describes a content item, adding distributor, timing, catchup, rating, playback and metadata
 * lists to the shared media content fields. Many lists here mirror those on ProgramDataModel, such
 * as images, people, categories, countries, publications, toplists, related tiles, media files and
 * quality levels, so the two models have parallel shapes.
 */
using System;
using System.Collections.Generic;

using Dordenor.Sdk.Abstractions.DataModels;
using Dordenor.Belberel.Tiles.Denormalization;

using Dordenor.Go.Contracts.Messages;
using Dordenor.Video.Contracts.Messages;

namespace Belberel.Sdk.Abstractions.DataModels
{
	public class VodDataModel : MediaContentDataModel
	{
		public string DistributorCodename { get; set; }
		public string DistributorName { get; set; }
		/// <summary>
		/// Unlike ProgramDataModel, duration here is nullable, so an unset length is null rather
		/// than zero.
		/// </summary>
		public int? DurationSeconds { get; set; }
		public DateTimeOffset EndPublishDate { get; set; }
		public double? FilmwebRating { get; set; }
		public bool IsRegionRestrictionEnabled { get; set; }
		public DateTimeOffset PublishDate { get; set; }
		public int? Year { get; set; }
		public CatchupInfo CatchupInfo { get; set; }
		public bool HasPlayableStream { get; set; }
		public TileAnalytics Analytics { get; set; }
		public List<CategoryDataModel> Categories { get; set; }
		public List<CollectionContentDataModel> Collections { get; set; }
		public List<CountryDataModel> Countries { get; set; }
		public List<ImageDataModel> Images { get; set; }
		public List<MediaFileResult> MediaFiles { get; set; }
		/// <summary>
		/// Each string key maps to the list of people filed under it.
		/// </summary>
		public Dictionary<string, List<PersonDataModel>> People { get; set; }
		public List<string> ProductCodenames { get; set; }
		public List<PublicationPeriodDataModel> Publications { get; set; }
		public List<TileRegionRestriction> RegionRestrictions { get; set; }
		public List<BaseTileDataModel> RelatedTiles { get; set; }
		public List<ToplistDataModel> Toplists { get; set; }

		public List<TileQualityLevel> QualityLevels { get; set; }
	}
}
