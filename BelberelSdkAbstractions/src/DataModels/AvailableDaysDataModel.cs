/*
 * The range of days the EPG has programmes for.
 */
using System;
using Dordenor.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Abstractions.DataModels
{
    public class AvailableDaysDataModel : BaseDataModel
    {
        public DateTimeOffset From { get; set; }

        public DateTimeOffset To { get; set; }
    }
}
