/*
 * The pages of the app for the current user: the configuration registered under "User" for a logged-in user, else
 * the one under "Guest". The map is a copy, so a derived manager may change it; it stays null when no configuration
 * is registered under the key.
 */
using System;
using System.Collections.Generic;
using Autofac.Features.Indexed;
using Dordenor.Sdk.Abstractions.Services;
using DordenorGo.Sdk.Abstractions.Infrastructure;

namespace DordenorGo.Sdk.XF.Services.Implementations
{
    public class FormsPagesConfigurationManager
    {
        protected readonly IUserManager userManager;

        public FormsPagesConfigurationManager(IIndex<string, IPagesConfig> pagesConfigs, IUserManager userManager)
        {
            this.userManager = userManager;
            if (pagesConfigs.TryGetValue(userManager.IsLoggedIn ? "User" : "Guest", out var pagesConfig))
            {
                FirstPageType = pagesConfig.FirstPageType;
                PageTypesMap = new Dictionary<string, (Type PageType, object Parameter)>(pagesConfig.PageTypesMap);
            }
        }

        public string FirstPageType { get; }

        public IDictionary<string, (Type PageType, object Parameter)> PageTypesMap { get; }
    }
}
