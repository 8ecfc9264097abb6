/*
 * Carries the data for one broadcast program: episode and series identifiers, its channel, timing,
 * playback and recording flags, purchase options, publication windows and metadata lists. It
 * extends BaseProgramDataModel, and NowOnTvChannelDataModel holds sequences of it. Every member is
 * a plain auto-property, so no value is computed from another and consistency between flags and
 * lists rests with whoever fills the model.
 */
using System;
using System.Collections.Generic;
using Dordenor.Sdk.Abstractions.DataModels;
using Dordenor.Belberel.Tiles.Denormalization;
using Dordenor.Video.Contracts.Messages;

namespace Belberel.Sdk.Abstractions.DataModels
{
	public class ProgramDataModel : BaseProgramDataModel
	{
		public string SubTitle { get; set; }
		/// <summary>
		/// Episode and season numbers are strings, not integers, so they are kept exactly as
		/// supplied.
		/// </summary>
		public string EpisodeId { get; set; }
		public string EpisodeNum { get; set; }
		public string SeriesId { get; set; }
		public string SeasonNum { get; set; }

		public int ChannelId { get; set; }
		public string ChannelName { get; set; }
		public string ChannelIcon { get; set; }
		public bool IsChannelPublished { get; set; }
		public string ChannelIconColorPrimaryUrl { get; set; }
		public string ChannelIconAndroidTvUrl { get; set; }

		public int? Year { get; set; }
		/// <summary>
		/// DurationSeconds is non-nullable, so an unset duration reads as zero, while Year and
		/// TimeshiftSeconds are nullable.
		/// </summary>
		public int DurationSeconds { get; set; }
		public int? TimeshiftSeconds { get; set; }
		public bool IsBlackouted { get; set; }
		public bool IsLive { get; set; }
		public bool IsPreviouslyShown { get; set; }
		public bool IsRegionRestrictionEnabled { get; set; }
		public bool IsTimeshiftEnabled { get; set; }
		public bool IsCatchupEnabled { get; set; }

		public bool IsNPvrEnabled { get; set; }
		public bool IsLPvrEnabled { get; set; }
		public int RecordingId { get; set; }
		public bool IsSeriesRecordingEnabled { get; set; }

		public bool IsPpv { get; set; }
		public bool HideInEpg { get; set; }
		public bool VisibleOnlyIfBought { get; set; }
		public TileAnalytics Analytics { get; set; }
		public List<TileRegionRestriction> RegionRestrictions { get; set; }
		public List<TilePurchaseOption> PurchaseOptions { get; set; }

		public DateTimeOffset PublishDate { get; set; }
		public DateTimeOffset EndPublishDate { get; set; }
		public List<ImageDataModel> Images { get; set; }
		public List<CountryDataModel> Countries { get; set; }
		public List<CategoryDataModel> Categories { get; set; }
		public List<PublicationPeriodDataModel> Publications { get; set; }
		public List<ToplistDataModel> Toplists { get; set; }
		/// <summary>
		/// Each string key maps to the list of people filed under it, the same shape VodDataModel
		/// uses.
		/// </summary>
		public Dictionary<string, List<PersonDataModel>> People { get; set; }

		public List<BaseTileDataModel> RelatedTiles { get; set; }

		public List<MediaFileResult> MediaFiles { get; set; }

		public List<TileQualityLevel> QualityLevels { get; set; }

		/// <summary>
		/// The catchup bounds are nullable, unlike PublishDate and EndPublishDate, so an unset
		/// bound is null.
		/// </summary>
		public DateTimeOffset? CatchupAvailableTo { get; set; }

		public DateTimeOffset? CatchupAvailableFrom { get; set; }
	}
}
