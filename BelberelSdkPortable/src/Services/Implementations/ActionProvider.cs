/*
 * Stores named callbacks and runs them by key. Synchronous actions and task-returning functions
 * live in separate dictionaries, so one key can name one of each. Registering an existing key
 * replaces the earlier callback, and invoking an unknown key does nothing.
 */
using Belberel.Sdk.Abstractions.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class ActionProvider : IActionProvider
    {
        private Dictionary<string, Action> actionDictionary;
        private Dictionary<string, Func<Task>> funcDictionary;

        public ActionProvider()
        {
            actionDictionary = new Dictionary<string, Action>();
            funcDictionary = new Dictionary<string, Func<Task>>();
        }

        public void Register(Action action, string actionKey)
        {
            actionDictionary[actionKey] = action;
        }

        public void Register(Func<Task> func, string actionKey)
        {
            funcDictionary[actionKey] = func;
        }

        public async Task InvokeAsync(string funcKey)
        {
            // A key registered only as an Action is not found here, because InvokeAsync reads the
            // function dictionary alone.
            if (funcDictionary.ContainsKey(funcKey))
            {
                await funcDictionary[funcKey]?.Invoke();
            }
        }

        public void Invoke(string acitonKey)
        {
            if (actionDictionary.ContainsKey(acitonKey))
            {
                actionDictionary[acitonKey]?.Invoke();
            }
        }
    }
}
