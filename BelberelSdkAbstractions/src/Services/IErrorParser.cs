using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IErrorParser
    {
        /// <summary>
        /// Parses error object into PlaybackError
        /// </summary>
        /// <param name="e">Causing exception or error</param>
        /// <returns>Parsed playback error</returns>
        PlaybackError Parse(object e);
    }
}
