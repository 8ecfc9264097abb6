/*
 * Exposes an observable of asset updates, a scope flag, and a generic Resolve<T> returning an
 * instance of T.
 */
using System;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerManagerService
    {
        IObservable<IPlayAssetModel> PlayerAssetUpdated { get; }
        bool PlayerScopeIsLife { get; }
        T Resolve<T>();
    }
}
