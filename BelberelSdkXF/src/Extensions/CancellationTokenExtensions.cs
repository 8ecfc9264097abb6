/*
 * Turns a cancellation token into a task that completes once the token is cancelled.
 */
namespace Belberel.Sdk.XF.Extensions
{
    using System.Threading;
    using System.Threading.Tasks;

    public static class CancellationTokenExtensions
    {
        public static Task WhenCanceled(this CancellationToken cancellationToken)
        {
            var completion = new TaskCompletionSource<bool>();
            cancellationToken.Register(() => completion.TrySetResult(true));
            return completion.Task;
        }
    }
}
