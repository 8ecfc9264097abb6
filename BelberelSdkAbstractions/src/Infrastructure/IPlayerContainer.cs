/*
 * Player host view that adds name-based state tracking, an active flag, a configuration, named
 * layers, and show, destroy and SetTransformAsync calls to transform, animation and disposal.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Infrastructure
{
    public interface IPlayerContainer : ITransformableView, IAnimateableView, IDisposable
    {
        string CurrentPlayerState { get; set; }

        void DestroyPlayer();

        bool IsActive { get; set; }

        IPlayerConfiguration PlayerConfiguration { get; }

        IDictionary<string, IPlayerViewLayer> PlayerLayersDictionary { get; }

        void ShowPlayer();

        Task SetTransformAsync(string expectedPlayerState);
    }
}
