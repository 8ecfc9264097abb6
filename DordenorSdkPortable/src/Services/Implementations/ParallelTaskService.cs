/*
 * Collects tasks and awaits them together. WaitForAllAsync clears the list only after every task
 * has succeeded, because a failed task makes the await throw before Clear runs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class ParallelTaskService : IParallelTaskService
    {
        public void AddTask(Task task)
        {
            tasks.Value.Add(task);
        }

        public async Task WaitForAllAsync()
        {
            await Task.WhenAll(tasks.Value);
            tasks.Value.Clear();
        }

        private readonly System.Lazy<List<Task>> tasks = new System.Lazy<List<Task>>();
    }
}
