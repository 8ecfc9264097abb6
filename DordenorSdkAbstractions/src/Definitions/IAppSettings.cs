/*
 * The part of AppSettings that code holding only the interface reads and changes.
 */
namespace Dordenor.Sdk.Abstractions.Definitions
{
    public interface IAppSettings
    {
        string ApiHost { get; }

        string AppName { get; }

        void UpdateApiHost(string apiHost);
    }
}
