/*
 * Filters EPG program assets for a chosen day and hour, correcting the hour for any difference
 * between the server's and the local time zone offsets. The constructor fixes that difference once
 * from the app data. FilterHourAssets applies it, builds a predicate with GetHourAssetsFilter, and
 * returns the matching assets grouped by channel and sorted by start time within each channel.
 */
using Belberel.Sdk.Abstractions.DataModels;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Models;
using Belberel.Sdk.Portable.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class AssetsFilterService : IAssetsFilterService
    {
        /// <summary>
        /// Server offset minus local offset, zero when either time is missing; for example, server
        /// +02:00 and local +01:00 give one hour.
        /// </summary>
        private readonly TimeSpan timeshiftHoursDiffrence;

        public AssetsFilterService(IAppDataContainer<Data.BelberelSdkAppData> appDataContainer)
        {
            timeshiftHoursDiffrence = TimeSpan.Zero;
            if (appDataContainer.Data?.DateInfo?.ServerTime.HasValue == true)
            {
                if (appDataContainer.Data?.DateInfo?.LocalTime.HasValue == true)
                {
                    timeshiftHoursDiffrence = appDataContainer.Data.DateInfo.ServerTime.Value.Offset - appDataContainer.Data.DateInfo.LocalTime.Value.Offset;
                }
            }
        }

        public virtual IEnumerable<BaseProgramDataModel> FilterHourAssets(ILookup<string, BaseProgramDataModel> assetsByChannels, DateTimeOffset day, HourMinuteModel selectedHour)
        {
            // With a nonzero difference, the day moves to the selected time plus the difference
            // and the hour is rebuilt from it. With one hour, 20:30 becomes 21:30, and 23:30
            // becomes 00:30 of the following day, which also shifts the day.Date used by the
            // filter. With no difference, the day keeps its own time of day.
            if (timeshiftHoursDiffrence != TimeSpan.Zero)
            {
                day = day.AddHours(selectedHour.Hour);
                day = day.AddMinutes(selectedHour.Minute);
                day = day.Add(timeshiftHoursDiffrence);
                selectedHour = new HourMinuteModel(day.Hour, day.Minute, selectedHour.IsPrimeTime);
            }

            if (assetsByChannels == null || !assetsByChannels.Any())
            {
                return Enumerable.Empty<BaseProgramDataModel>();
            }

            var filterAsset = GetHourAssetsFilter(day, selectedHour);

            // Grouping keeps channels in the order of their first matching asset, and within each
            // channel assets are ordered by Start.
            var result = assetsByChannels.SelectMany(a => a).Where(filterAsset).GroupBy(a => a.ChannelCodename)
                .SelectMany(a => a.OrderBy(asset => asset.Start)).ToList();

            return result;
        }

        protected virtual Func<BaseProgramDataModel, bool> GetHourAssetsFilter(DateTimeOffset day, HourMinuteModel selectedHour)
        {
            Func<BaseProgramDataModel, bool> func = null;

            // PrimeTimeNow ignores the day and keeps the assets EpgUtil considers current. Other
            // prime-time slots need a start after the day's midnight at exactly the selected hour
            // and minute.
            if (selectedHour.IsPrimeTime && selectedHour == HourMinuteModel.PrimeTimeNow)
            {
                func = a => EpgUtil.CheckIfAssetIsCurrent(a.Start, a.Stop);
            }
            else if (selectedHour.IsPrimeTime)
            {
                func = a =>
                {
                    if (a.Start > day.Date)
                    {
                        if (a.Start.Hour == selectedHour.Hour && a.Start.Minute == selectedHour.Minute)
                        {
                            return true;
                        }
                    }
                    return false;
                };
            }
            else if (selectedHour.Hour == 0)
            {
                // Hour 0 widens the window back to 01:00 of the previous day. day.Date is a
                // DateTime, converted implicitly with the machine's local offset before it is
                // compared with Start.
                func = a => a.Start >= day.Date.AddDays(-1).AddHours(1) && !(a.Stop.Hour < selectedHour.Hour);
            }
            else
            {
                // Any other hour keeps every asset starting strictly after the day's midnight, so
                // an asset starting exactly at midnight is excluded.
                func = a => a.Start > day.Date;
            }
            return func;
        }
    }
}
