/*
 * Declares a parameterless parse that produces the EPG settings object.
 */
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IEpgSettingsParserService
    {
        EpgSettings ParseSettings();
    }
}
