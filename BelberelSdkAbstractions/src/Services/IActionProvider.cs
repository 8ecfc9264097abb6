/*
 * Registry of sync or async actions stored under string keys and run later by key through Invoke
 * or InvokeAsync.
 */
using System;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IActionProvider
    {
        void Register(Action action, string actionKey);

        void Register(Func<Task> func, string actionKey);

        Task InvokeAsync(string funcKey);

        void Invoke(string acitonKey);
    }
}
