using System;

namespace Belberel.Sdk.Abstractions.Services
{
    /// <summary>
    /// <b>Responsible for generating the day name for the given assets timeframe depending on the configuration</b>
    /// </summary>
    public interface IDayFormatService
    {
        /// <summary>
        /// Prepares a day name for the asset timeframe.
        /// <para>If the given timeframe starts after midnight and before the start of the default day <see cref="DayFormatHelper.DefaultDayStartHour"/> 
        /// it will result in a previous day name</para>
        /// <para>If the given timeframe ends after a start of the default day and before midnight, it will result in a next day name</para>
        /// </summary>
        /// <param name="start"></param>
        /// <param name="stop"></param>
        /// <param name="useShortNames">When true, the name will be generated using the weekday abbreviated name instead of the full name</param>
        /// <returns></returns>
        string GetAssetDay(DateTimeOffset start, DateTimeOffset stop, bool useShortNames = false);

        /// <summary>
        /// Prepares a day name for the asset timeframe.
        /// <para>If the given timeframe starts after midnight and before the start of the new day <paramref name="newDayStartHour" /> </para>
        /// it will result in a previous day name <para>If the given timeframe ends after a start of the new day and before midnight, it will 
        /// result in a next day name</para>
        /// </summary>
        /// <param name="start"></param>
        /// <param name="stop"></param>
        /// <param name="newDayStartHour">by default 1 am</param>
        /// <param name="useShortNames">When true, the name will be generated using the weekday abbreviated name instead of the full name</param>
        /// <returns></returns>
        string GetAssetDay(DateTimeOffset start, DateTimeOffset stop, int newDayStartHour, bool useShortNames = false);

        /// <summary>
        /// Prepares a day name for the asset timeframe.
        /// <para>If the given timeframe starts after midnight and before the start of the default day <see cref="DayFormatHelper.DefaultDayStartHour"/> 
        /// it will result in a previous day name</para>
        /// <para>If the given timeframe ends after a start of the default day and before midnight, it will result in a next day name</para>
        /// </summary>
        /// <param name="start"></param>
        /// <param name="stop"></param>
        /// <param name="includeDate">When true, the name will include assets start date day of month and full month name instead of the weekday full name</param>
        /// <param name="useShortNames">When true, the name will be generated using the weekday abbreviated name instead of the full name</param>
        /// <returns></returns>
        string GetAssetDay(DateTimeOffset start, DateTimeOffset stop, bool includeDate, bool useShortNames = false);

        /// <summary>
        /// Prepares a day name for the asset timeframe.
        /// <para>If the given timeframe starts after midnight and before the start of the new day <paramref name="newDayStartHour" />
        /// it will result in a previous day name</para>
        /// <para>If the given timeframe ends after a start of the new day and before midnight, it will result in a next day name</para>
        /// </summary>
        /// <param name="start"></param>
        /// <param name="stop"></param>
        /// <param name="newDayStartHour">by default 1 am</param>
        /// <param name="includeDate">When true, the name will include assets start date day of month and full month name instead of the weekday full name</param>
        /// <param name="useShortNames">When true, the name will be generated using the weekday abbreviated name instead of the full name</param>
        /// <returns></returns>
        string GetAssetDay(DateTimeOffset start, DateTimeOffset stop, int newDayStartHour, bool includeDate, bool useShortNames = false);

        /// <summary>
        /// Generates language dependent day name
        /// </summary>
        /// <param name="date"></param>
        /// <param name="newDayStartHour"></param>
        /// <param name="useShortNames">When true, the name will be generated using the weekday abbreviated name instead of the full name</param>
        /// <param name="includeDate">When true, the name will include assets start date day of month and full month name instead of the weekday full name</param>
        /// <param name="dateFormat">Replaces weekday and month name of the default format "dddd dd MMMM" e.q "pn 01 styczeŁ-a"</param>
        /// <returns></returns>
        string GenerateNameOfWeekDay(DateTimeOffset date, int newDayStartHour, bool useShortNames = false, bool includeDate = false, string dateFormat = null);
    }
}
