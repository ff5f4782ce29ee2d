/*
 * Tells whether the caller is on the main thread and posts actions to that thread.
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
