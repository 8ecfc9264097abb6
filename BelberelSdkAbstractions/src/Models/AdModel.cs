/*
 * Holds the playback state of one advertisement as settable properties. Each setter compares the
 * new value with its field, and only when they differ does it store the value and call
 * OnPropertyChanged, so assigning the same value twice stays silent.
 */
using System;
using Dordenor.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Models
{
	public class AdModel : BaseModel
	{
		private int? adPosition;
		/// <summary>
		/// This starts as an empty string while the other strings start null. Assigning null later
		/// counts as a change, because ordinal comparison treats null and empty as different
		/// values.
		/// </summary>
		private string adPositionDescription = string.Empty;
		private string description;
		private TimeSpan duration;
		private bool isPlayingAd;
		private TimeSpan progress;
		private string title;
		private int? totalAds;

		public int? AdPosition
		{
			get => adPosition;
			set
			{
				// The static object.Equals boxes both nullables. Two nulls compare equal, but null
				// and 0 differ, so clearing a position of 0 still notifies.
				if (Equals(adPosition, value))
					return;

				adPosition = value;
				OnPropertyChanged();
			}
		}

		public string AdPositionDescription
		{
			get => adPositionDescription;
			set
			{
				if (string.Equals(adPositionDescription, value, StringComparison.Ordinal))
					return;

				adPositionDescription = value;
				OnPropertyChanged();
			}
		}

		public string Description
		{
			get => description;
			set
			{
				if (string.Equals(description, value, StringComparison.Ordinal))
					return;

				description = value;
				OnPropertyChanged();
			}
		}

		public TimeSpan Duration
		{
			get => duration;
			set
			{
				if (Equals(duration, value))
					return;

				duration = value;
				OnPropertyChanged();
			}
		}

		public bool IsPlayingAd
		{
			get => isPlayingAd;
			set
			{
				if (isPlayingAd == value)
					return;

				isPlayingAd = value;
				OnPropertyChanged();
			}
		}

		public TimeSpan Progress
		{
			get => progress;
			set
			{
				if (Equals(progress, value))
					return;

				progress = value;
				OnPropertyChanged();
			}
		}

		public string Title
		{
			get => title;
			set
			{
				if (string.Equals(title, value, StringComparison.Ordinal))
					return;

				title = value;
				OnPropertyChanged();
			}
		}

		public int? TotalAds
		{
			get => totalAds;
			set
			{
				if (Equals(totalAds, value))
					return;

				totalAds = value;
				OnPropertyChanged();
			}
		}
	}
}
