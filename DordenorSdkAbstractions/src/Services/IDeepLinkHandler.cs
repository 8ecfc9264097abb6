/*
 * Takes a deep link a platform received.
 */
using System;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IDeepLinkHandler
    {
        void OnDeepLinkReceived(Uri uri);
    }
}
