/*
 * Starts an Android animator and completes when it ends.
 */
using System.Threading.Tasks;
using Android.Animation;

namespace Belberel.Sdk.Lib.Droid.Extensions
{
    public static class AnimatorExtensions
    {
        public static Task StartAsync(this Animator animator)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            animator.AnimationEnd += (sender, e) => taskCompletionSource.TrySetResult(true);
            animator.Start();
            return taskCompletionSource.Task;
        }
    }
}
