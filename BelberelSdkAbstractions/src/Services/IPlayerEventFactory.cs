/*
 * Declares running a player event by key, with a generic overload that passes one typed parameter.
 */
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerEventFactory
    {
        Task ExecuteAsync(string eventKey);
        Task ExecuteAsync<T>(string eventKey, T parameter);
    }
}
