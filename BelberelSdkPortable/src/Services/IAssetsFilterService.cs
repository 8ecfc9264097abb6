/*
 * Takes programs grouped by channel string, a day and a selected hour, and returns a filtered
 * sequence of those programs.
 */
using Belberel.Sdk.Abstractions.DataModels;
using Belberel.Sdk.Portable.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belberel.Sdk.Portable.Services
{
    public interface IAssetsFilterService
    {
        IEnumerable<BaseProgramDataModel> FilterHourAssets(ILookup<string, BaseProgramDataModel> assetsByChannels, DateTimeOffset day, HourMinuteModel selectedHour);
    }
}
