/*
 * Repeats a request or an action a number of times with a pause before each.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IRepeatActionService
    {
        Task<HttpResponseMessage> RepeatHttpRequestAsync(Func<Task<HttpResponseMessage>> task, TimeSpan timeSpan, int counter);

        Task RepeatActionAsync(Action action, TimeSpan timeSpan, int counter);

        Task RepeatTaskAsync(Func<Task> task, TimeSpan timeSpan, int counter);
    }
}
