/*
 * Describes the state behind a TV guide screen: thread-safe observable collections of hours, days,
 * channels and program tiles, plus loading flags, the selected date and channel, and the alert
 * text shown when the program list is empty.
 */
using System;
using System.Runtime.CompilerServices;
using Dordenor.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Portable.Models;
using Belberel.Sdk.Portable.Utils;
using Belberel.Sdk.XF.Services;

namespace Belberel.Sdk.XF.Models
{
	public interface ITvGuideModel
	{
		ThreadSafeObservableCollection<TvGuideHourModel> AvailableHours { get; set; }

		ThreadSafeObservableCollection<AvailableDayModel> AvailableDays { get; set; }

		ThreadSafeObservableCollection<TvGuideChannelModel> AvailableChannels { get; set; }

		ThreadSafeObservableCollection<ITvGuideTileModel> ProgramsList { get; set; }

		bool IsEmptyProgramList { get; }

		bool IsDaysListLoaded { get; }

		DateTime SelectedDateTime { get; }

		bool FinishedLoading { get; set; }

		string ProgramListEmptyAlert { get; set; }

		string SelectedDate { get; }

		ISelectedChannelModel SelectedChannel { get; set; }
	}
}
