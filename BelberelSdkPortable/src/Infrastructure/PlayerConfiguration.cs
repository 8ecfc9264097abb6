/*
 * Builds a name-to-configuration map of player states by resolving each keyed
 * IPlayerStateConfiguration from an Autofac lifetime scope. The constructor only stores
 * dependencies and creates the empty map; ConfigurePlayerStates fills the map and sets the initial
 * state name, and has to run before either is read.
 */
using Autofac;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Abstractions.Services;
using System.Collections.Generic;

namespace Belberel.Sdk.Portable.Infrastructure
{
    public class PlayerConfiguration : IPlayerConfiguration
    {
        protected readonly IPlayerMeasurementsProvider playerMeasurementsProvider;
        protected readonly ILifetimeScope lifetimeScope;

        public string InitialPlayerStateName { get; set; }
        public IDictionary<string, IPlayerStateConfiguration> PlayerStatesConfigurationDictionary { get; }

        public PlayerConfiguration(
            IPlayerMeasurementsProvider playerMeasurementsProvider,
            ILifetimeScope lifetimeScope)
        {
            this.PlayerStatesConfigurationDictionary = new Dictionary<string, IPlayerStateConfiguration>();

            this.playerMeasurementsProvider = playerMeasurementsProvider;
            this.lifetimeScope = lifetimeScope;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so a second call on the same instance fails;
        /// ResolveKeyed throws if any of the five names is not registered in the scope.
        /// </summary>
        public virtual void ConfigurePlayerStates()
        {
            // The initial state is also one of the map's keys, so it is resolved and stored like
            // the others.
            this.InitialPlayerStateName = "Window";
            this.PlayerStatesConfigurationDictionary.Add(this.InitialPlayerStateName, this.lifetimeScope.ResolveKeyed<IPlayerStateConfiguration>(this.InitialPlayerStateName));
            this.PlayerStatesConfigurationDictionary.Add("Fullscreen", this.lifetimeScope.ResolveKeyed<IPlayerStateConfiguration>("Fullscreen"));
            this.PlayerStatesConfigurationDictionary.Add("Floating", this.lifetimeScope.ResolveKeyed<IPlayerStateConfiguration>("Floating"));
            this.PlayerStatesConfigurationDictionary.Add("FloatingHiddenRight", this.lifetimeScope.ResolveKeyed<IPlayerStateConfiguration>("FloatingHiddenRight"));
            this.PlayerStatesConfigurationDictionary.Add("FloatingHiddenLeft", this.lifetimeScope.ResolveKeyed<IPlayerStateConfiguration>("FloatingHiddenLeft"));
        }
    }
}
