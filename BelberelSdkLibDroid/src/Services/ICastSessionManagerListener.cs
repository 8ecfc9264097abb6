/*
 * Cast session manager listener that also publishes session changes as an observable
 * CastSessionEventData stream.
 */
using System;
using System.Reactive;
using Android.Gms.Cast.Framework;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Lib.Droid.Services
{
    public interface ICastSessionManagerListener : ISessionManagerListener
    {
        IObservable<CastSessionEventData> OnCastSessionUpdated { get; }
    }
}
