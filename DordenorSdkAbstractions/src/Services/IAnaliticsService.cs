/*
 * Sends screen views and events to analytics.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IAnaliticsService
    {
        void SendView(string pageName);

        void SendEvent(string eventCategory, string eventAction, string eventLabel = null, int? eventValue = null);
    }
}
