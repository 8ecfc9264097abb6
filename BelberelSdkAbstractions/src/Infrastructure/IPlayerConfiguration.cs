/*
 * Player state configurations keyed by name, the initial state name, and a parameterless
 * ConfigurePlayerStates method.
 */
using System.Collections.Generic;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Infrastructure
{
    public interface IPlayerConfiguration
    {
        string InitialPlayerStateName { get; set; }
        
        IDictionary<string, IPlayerStateConfiguration> PlayerStatesConfigurationDictionary { get; }

        void ConfigurePlayerStates();
    }
}
