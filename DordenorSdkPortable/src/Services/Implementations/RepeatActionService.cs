/*
 * Runs a delegate repeatedly, waiting before each run: HTTP requests are retried until a success
 * status or until the counter runs out, while actions and tasks run exactly counter times.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Logging;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class RepeatActionService : IRepeatActionService
    {
        public async Task<HttpResponseMessage> RepeatHttpRequestAsync(
            Func<Task<HttpResponseMessage>> task,
            TimeSpan timeSpan,
            int counter)
        {
            // If counter is negative the loop never runs, and this placeholder with status code 0
            // is what gets returned.
            var result = new HttpResponseMessage { StatusCode = default };
            var isRequestSuccess = false;
            Contract.Requires<ArgumentNullException>(counter != 0, "Counter value cannot be 0!");
            while (!isRequestSuccess)
            {
                if (counter <= 0)
                {
                    break;
                }

                // The delay comes before every attempt, including the first. With counter 3 and
                // responses fail, fail, success, the task is called three times and the success is
                // returned.
                await Task.Delay(timeSpan);
                result = await task();
                isRequestSuccess = result.IsSuccessStatusCode;
                counter--;
            }

            return result;
        }

        public async Task RepeatActionAsync(Action action,
            TimeSpan timeSpan,
            int counter)
        {
            Contract.Requires<ArgumentNullException>(counter != 0, "Counter value cannot be 0!");
            while (counter > 0)
            {
                await Task.Delay(timeSpan);
                // Each run is awaited before the next begins, so runs never overlap.
                await Task.Run(action);
                counter--;
            }
        }

        public async Task RepeatTaskAsync(Func<Task> task, TimeSpan timeSpan, int counter)
        {
            Contract.Requires<ArgumentNullException>(counter != 0, "Counter value cannot be 0!");
            while (counter > 0)
            {
                await Task.Delay(timeSpan);
                // A negative counter skips the loop entirely, so the task never runs.
                await Task.Run(task);
                counter--;
            }
        }
    }
}
