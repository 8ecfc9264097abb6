/*
 * Declares a player event that can be asked, per event key, whether it may cancel or be invoked
 * after that event, and executed with a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerEvent
    {
        bool CanCancel(string playerEventKey);
        bool CanInvokeAfter(string playerEventKey);
        Task ExecutePlayerEventAsync(CancellationToken cancellationToken);
    }
}
