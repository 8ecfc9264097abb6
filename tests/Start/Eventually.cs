/*
 * Waits for what the app does on its own threads (navigation, animation) to show, for at most ten seconds.
 */
using System;
using System.Threading.Tasks;

namespace Jaldavel.Tests.Start
{
    public static class Eventually
    {
        public static async Task<bool> Holds(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
            {
                await Task.Delay(50);
            }

            return condition();
        }
    }
}
