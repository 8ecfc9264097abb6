/*
 * Placeholder restart service that only throws and asks the startup project to register a real
 * implementation.
 */
using Dordenor.Sdk.Abstractions.Services;
using System;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class DummyRestartAppService : IRestartAppService
    {
        public void RestartApp()
        {
            throw new NotImplementedException("In order to restart app, please register IRestartAppService with correct parameters in startup project.");
        }
    }
}
