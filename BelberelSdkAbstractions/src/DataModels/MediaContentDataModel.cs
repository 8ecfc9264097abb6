/*
 * Extends the tile model with the descriptive, purchase and accessibility fields that media
 * content shares; VodDataModel in this document derives from it.
 */
using System.Collections.Generic;

using Dordenor.Sdk.Abstractions.DataModels;
using Dordenor.Belberel.Tiles.Denormalization;

namespace Belberel.Sdk.Abstractions.DataModels
{
	public class MediaContentDataModel : BaseTileDataModel
	{
		public bool CanBuyInSvod { get; set; }
		public string Title { get; set; }
		public string OriginalTitle { get; set; }
		public string Description { get; set; }
		public string ShortDescription { get; set; }
		/// <summary>
		/// Null means no age rating is set, which differs from a rating of zero.
		/// </summary>
		public int? AgeRating { get; set; }
		public bool IsAdultContent { get; set; }
		public List<TilePurchaseOption> PurchaseOptions { get; set; }

		public List<TileMediaTrack> AvailableAudioTracks { get; set; }
		public List<TileMediaTrack> AvailableSubtitles { get; set; }
		public bool HasAudioDescription { get; set; }
		public bool HasSignLanguage { get; set; }
		/// <summary>
		/// HasSubtitles is its own flag and is not derived from AvailableSubtitles here, so the two
		/// are set independently.
		/// </summary>
		public bool HasSubtitles { get; set; }
	}
}
