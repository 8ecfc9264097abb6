/*
 * Collects tasks and waits for all of them.
 */
using System.Threading.Tasks;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IParallelTaskService
    {
        void AddTask(Task task);

        Task WaitForAllAsync();
    }
}
