/*
 * Runs tasks at a given time, by key.
 */
using System;
using System.Threading.Tasks;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ITaskManager
    {
        bool Schedule(string key, DateTimeOffset taskStartTime, Func<Task> task);

        string Schedule(DateTimeOffset taskStartTime, Func<Task> task);

        bool Cancel(string key);

        void CancelAll();
    }
}
