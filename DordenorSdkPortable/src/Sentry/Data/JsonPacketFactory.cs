/*
 * Builds the packet for an event and adds the loaded assemblies with their versions when the app container exists. Subclasses can adjust the
 * packet by overriding OnCreate.
 */
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.Portable.Sentry.Utilities;

namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public class JsonPacketFactory : IJsonPacketFactory
    {
        public JsonPacket Create(string project, SentryEvent @event)
        {
            var packet = new JsonPacket(project, @event);
            if (AppContainer.Container != null)
            {
                packet.Modules = SystemUtil.GetModules();
            }

            return OnCreate(packet);
        }

        protected virtual JsonPacket OnCreate(JsonPacket packet)
        {
            return packet;
        }
    }
}
