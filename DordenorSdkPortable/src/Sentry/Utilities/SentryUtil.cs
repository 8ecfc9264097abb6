/*
 * Holds a process-wide app start time, which stays at the default DateTimeOffset until some caller
 * sets it.
 */
using Dordenor.Sdk.Portable.Infrastructure;
using System;
using Autofac;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Portable.Sentry.Utilities
{
    public static class SentryUtil
    {
        public static DateTimeOffset AppStartTime { get; set; }
    }
}
