/*
 * Declares lookups of player view layers: one by page type with a generic parameter, and one for
 * the stream.
 */
using System;
using Belberel.Sdk.Abstractions.Infrastructure;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerLayerProvider
    {
        IPlayerViewLayer GetPageLayer<T>(Type pageType);
        IPlayerViewLayer GetStreamLayer();
    }
}
