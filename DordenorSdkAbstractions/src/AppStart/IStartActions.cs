/*
 * What the app runs once the bootstrap has built the container: checks, first pages and navigation.
 */
using System.Threading.Tasks;

namespace Dordenor.Sdk.Abstractions.AppStart
{
    public interface IStartActions
    {
        Task SetupAsync(IBootstrap bootstrap);
    }
}
