/*
 * Builds display labels for a programme's air day. The label is the "now" string while the
 * programme runs, the yesterday, today or tomorrow name, a weekday name for the rest of the coming
 * week, or otherwise a numeric date. Text comes from localization keys formatted through
 * IStringsService. newDayStartHour shifts every day comparison so a broadcast day can begin after
 * midnight. The shorter GetAssetDay overloads default newDayStartHour to 0 and includeDate to
 * false, then delegate to the five-argument version.
 */
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using Belberel.Sdk.Portable.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class DayFormatService : IDayFormatService
    {
        protected readonly IConfigurationContainer<BelberelSdkConfiguration> configurationContainer;
        protected readonly IStringsService stringService;

        /// <summary>
        /// Keyed by (int)DayOfWeek, where 0 is Sunday.
        /// </summary>
        protected readonly Dictionary<int, string> daysOfTheWeekLong = new Dictionary<int, string>{
            { 0, "sdk.sunday" },
            { 1, "sdk.monday" },
            { 2, "sdk.tuesday" },
            { 3, "sdk.wednesday" },
            { 4, "sdk.thursday" },
            { 5, "sdk.friday" },
            { 6, "sdk.saturday" },
        };

        protected readonly Dictionary<int, string> daysOfTheWeekShort = new Dictionary<int, string>{
            { 0, "sdk.sun" },
            { 1, "sdk.mon" },
            { 2, "sdk.tue" },
            { 3, "sdk.wed" },
            { 4, "sdk.thu" },
            { 5, "sdk.fri" },
            { 6, "sdk.sat" },
        };

        public DayFormatService(IConfigurationContainer<BelberelSdkConfiguration> configurationContainer, IStringsService stringService)
        {
            this.configurationContainer = configurationContainer;
            this.stringService = stringService;
        }

        public string GetAssetDay(DateTimeOffset start, DateTimeOffset stop, bool useShortNames = false)
        {
            return GetAssetDay(start, stop, 0, false, useShortNames);
        }

        public string GetAssetDay(DateTimeOffset start, DateTimeOffset stop, int newDayStartHour, bool useShortNames = false)
        {
            return GetAssetDay(start, stop, newDayStartHour, false, useShortNames);
        }

        public string GetAssetDay(DateTimeOffset start, DateTimeOffset stop, bool includeDate, bool useShortNames = false)
        {
            return GetAssetDay(start, stop, 0, includeDate, useShortNames);
        }

        public string GetAssetDay(DateTimeOffset start, DateTimeOffset stop, int newDayStartHour, bool includeDate, bool useShortNames = false)
        {
            var assetDay = string.Empty;

            // The year is shown only when start falls outside the current year, for example
            // "05.03" versus "05.03.2023".
            if (start.Year != DateTimeOffset.Now.Year)
            {
                assetDay = "dd.MM.yyyy";
            }
            else
            {
                assetDay = "dd.MM";
            }

            var resultPlayDate = start.ToString(assetDay);
            // Checked first, so a running programme is labelled "now" even if it began yesterday.
            bool isCurrent = EpgUtil.CheckIfAssetIsCurrent(start, stop);

            var date = new DateInfo(start, newDayStartHour);

            if (isCurrent)
            {
                resultPlayDate = stringService.Format("sdk.now");
            }
            else if (date.IsYesterday || date.IsToday || date.IsTomorrow)
            {
                // includeDate is not passed here, so yesterday, today and tomorrow labels never
                // carry a date.
                resultPlayDate = GenerateNameOfWeekDay(start, newDayStartHour, useShortNames);
            }
            else if (date.IsCurrentWeek)
            {
                // Days further ahead than six, and all days before yesterday, keep the numeric
                // date from above.
                resultPlayDate = GenerateNameOfWeekDay(start, newDayStartHour, useShortNames, includeDate);
            }

            return resultPlayDate;
        }

        public string GenerateNameOfWeekDay(DateTimeOffset date, int newDayStartHour, bool useShortNames = false, bool includeDate = false, string dateFormat = null)
        {
            var stringToFormat = string.Empty;
            var result = string.Empty;

            var dateInfo = new DateInfo(date, newDayStartHour);

            if (dateInfo.IsYesterday)
            {
                stringToFormat = "sdk.yesterday";
            }
            else if (dateInfo.IsToday)
            {
                stringToFormat = "sdk.today";
            }
            else if (dateInfo.IsTomorrow)
            {
                stringToFormat = "sdk.tomorrow";
            }
            else if (useShortNames)
            {
                stringToFormat = daysOfTheWeekShort.FirstOrDefault(s => s.Key == (int)date.DayOfWeek).Value;
            }
            else
            {
                stringToFormat = daysOfTheWeekLong.FirstOrDefault(s => s.Key == (int)date.DayOfWeek).Value;
            }

            if (!string.IsNullOrWhiteSpace(stringToFormat))
            {
                result = stringService.Format(stringToFormat);
            }

            // Appends ", " and the date. An explicit dateFormat wins; otherwise AddDotAfterMonth
            // picks the format, so 5 March gives "…, 05.03." when it is on and "…, 05.03" when it
            // is off.
            if (includeDate)
            {
                if (!string.IsNullOrEmpty(dateFormat))
                {
                    result = $"{result}, {date.ToString(dateFormat)}";
                }
                else if (configurationContainer.Configuration.AddDotAfterMonth)
                {
                    result = $"{result}, {date.ToString("dd.MM.")}";
                }
                else
                {
                    result = $"{result}, {date.ToString("dd.MM")}";
                }
            }

            return result;
        }

        private class DateInfo
        {
            public int DayDifference { get; private set; }

            public DateTimeOffset Date { get; private set; }

            public bool IsYesterday { get; private set; }

            public bool IsToday { get; private set; }

            public bool IsTomorrow { get; private set; }

            public bool IsCurrentWeek { get; private set; }

            public DateInfo(DateTimeOffset date) : this(date, 0)
            {                
            }

            public DateInfo(DateTimeOffset date, int newDayStartHour)
            {
                Date = date;
                // Subtracting newDayStartHour before taking the date moves early-morning times
                // into the previous day. With 5, a start at 02:00 on the 10th becomes 21:00 on the
                // 9th, and now is shifted the same way.
                var start = date.AddHours(-newDayStartHour).Date;
                var now = DateTimeOffset.Now.AddHours(-newDayStartHour);
                DayDifference = (start - now.Date).Days;

                IsToday = DayDifference == 0;
                IsTomorrow = DayDifference == 1;
                IsYesterday = DayDifference == -1;
                // True only for 1 to 6 days ahead, never for past days. Tomorrow is caught earlier
                // by the caller, so in GetAssetDay this effectively covers 2 to 6 days ahead; a
                // DayDifference of 3 gives a weekday name and -3 a date.
                IsCurrentWeek = DayDifference < 7 && DayDifference > 0;
            }
        }
    }
}
