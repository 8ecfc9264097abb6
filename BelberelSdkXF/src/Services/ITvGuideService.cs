using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Portable.Models;
using Belberel.Sdk.XF.Models;

namespace Belberel.Sdk.XF.Services
{
	public interface ITvGuideService
	{
		void SelectChannelOnList(IEnumerable<TvGuideChannelModel> channels, string channelCodename);

		/// <summary>
		/// Gets the watching statuses for the given assets.
		/// </summary>
		/// <param name="assets">The assets whose statuses are required.</param>
		/// <returns>The statuses of the assets.</returns>
		Task<Dictionary<string, ITileWatchingStatus>> GetAssetsStatusesAsync(IEnumerable<IBaseTileModel> assets);

		Task<List<TvGuideChannelModel>> GetChannelsAsync(bool forceChannelReload, bool forceOrderByFavourites = false);

		Task<List<AvailableDayModel>> GetAvailableDaysAsync(int timeShiftHours = 0);

		Task<List<ITvGuideTileModel>> GetAssetsForChannelAsync(string channelCodename, System.DateTimeOffset day,
			string layoutKind);

		Task<List<ITvGuideTileModel>> GetAssetsForHourAsync(HourMinuteModel selectedHour, System.DateTimeOffset day,
			IEnumerable<string> channelsCodenames, string layoutKind);

		Task<T> GetSelectedChannelDataAsync<T>(string channelCodename) where T : ISelectedChannelModel;

		AvailableDayModel GetCurrentDay(IEnumerable<AvailableDayModel> days);

		string FormatEmptyListMessage(string activeDate);

		bool CheckIsTodaySelected(IEnumerable<AvailableDayModel> days);

		/// <summary>
		/// Update all rendered Assets with a proper Play / Watch Now button icon.
		/// </summary>
		void UpdatePlayButtonIcons(IEnumerable<ITvGuideTileModel> assets);

		/// <summary>
		/// Update all rendered Assets statuses.
		/// </summary>
		void UpdateAssetsStatuses(IEnumerable<ITvGuideTileModel> assets, Dictionary<string, ITileWatchingStatus> statuses);

		bool CheckIsPlayVisible(IEnumerable<ITvGuideTileModel> assets, System.DateTime date);
	}
}
