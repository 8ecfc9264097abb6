/*
 * Day labels of the Belberel portable SDK's DayFormatService, resolved from the SDK modules: now, tomorrow, weekday, plain date.
 */
using System;
using Autofac;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using Dordenor.Sdk.Abstractions.Data;
using Xunit;

namespace Jaldavel.Tests.BelberelPortable
{
    public class DayFormatServiceTests
    {
        private static (IDayFormatService Service, BelberelSdkConfiguration Configuration) Create()
        {
            var container = BelberelPortableContainer.Build();
            var configuration = (BelberelSdkConfiguration)container.Resolve<AppConfiguration>();

            return (container.Resolve<IDayFormatService>(), configuration);
        }

        private static string Weekday(DateTimeOffset date, bool shortName)
        {
            var name = date.DayOfWeek.ToString();

            return shortName ? name.Substring(0, 3) : name;
        }

        [Fact]
        public void ProgrammeOnAirIsNow()
        {
            var now = DateTimeOffset.Now;

            Assert.Equal("Now", Create().Service.GetAssetDay(now.AddMinutes(-10), now.AddMinutes(20)));
        }

        [Fact]
        public void NextDayIsTomorrowAndPreviousDayYesterday()
        {
            var service = Create().Service;
            var now = DateTimeOffset.Now;

            Assert.Equal("Tomorrow", service.GetAssetDay(now.AddDays(1), now.AddDays(1).AddHours(1)));
            Assert.Equal("Yesterday", service.GetAssetDay(now.AddDays(-1), now.AddDays(-1).AddHours(1)));
        }

        [Fact]
        public void LaterThisWeekIsTheWeekdayWithTheDateWhenAsked()
        {
            var (service, configuration) = Create();
            var start = DateTimeOffset.Now.AddDays(3);

            Assert.Equal(Weekday(start, false), service.GetAssetDay(start, start.AddHours(1)));
            Assert.Equal(Weekday(start, true) + ", " + start.ToString("dd.MM"), service.GetAssetDay(start, start.AddHours(1), true, true));

            configuration.AddDotAfterMonth = true;
            Assert.Equal(Weekday(start, false) + ", " + start.ToString("dd.MM."), service.GetAssetDay(start, start.AddHours(1), true, false));
        }

        [Fact]
        public void ProgrammeAfterMidnightBeforeTheNewDayStartBelongsToTheSameDay()
        {
            var service = Create().Service;
            var tvDay = DateTimeOffset.Now.AddHours(-12).Date;
            var start = new DateTimeOffset(DateTimeOffset.Now < new DateTimeOffset(tvDay.AddHours(30)) ? tvDay.AddHours(35) : tvDay.AddHours(24));

            Assert.Equal("Today", service.GetAssetDay(start, start.AddMinutes(30), 12));
        }

        [Fact]
        public void OtherYearGetsTheFullDate()
        {
            var start = DateTimeOffset.Now.AddDays(-400);

            Assert.Equal(start.ToString("dd.MM.yyyy"), Create().Service.GetAssetDay(start, start.AddHours(1)));
        }
    }
}
