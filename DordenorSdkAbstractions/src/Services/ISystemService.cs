/*
 * Closes the running application.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ISystemService
    {
        void CloseApp();
    }
}
