/*
 * One selectable day: its date, its display string, and current and today flags.
 */
using System;

namespace Belberel.Sdk.Abstractions.Models
{
    public interface IAvailableDayModel
    {
        DateTimeOffset Date { get; set; }

        bool IsCurrent { get; set; }

        string DayString { get; set; }

        bool IsToday { get; set; }
    }
}
