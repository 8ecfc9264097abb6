/*
 * The main thread: whether code runs on it, and running code there.
 */
using System;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IThreadService
    {
        bool IsOnMainThread { get; }

        void BeginInvokeOnMainThread(Action action);
    }
}
