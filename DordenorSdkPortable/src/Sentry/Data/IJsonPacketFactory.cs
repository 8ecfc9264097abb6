/*
 * Contract that builds a JsonPacket from a project string and a SentryEvent.
 */
namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public interface IJsonPacketFactory
    {
        JsonPacket Create(string project, SentryEvent @event);
    }
}
