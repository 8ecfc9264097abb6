/*
 * Extends IPlayerEvent with an execute overload that also takes a typed parameter; implementers
 * must provide both overloads.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerEvent<T> : IPlayerEvent
    {
        Task ExecutePlayerEventAsync(CancellationToken cancellationToken, T parameter);
    }
}
