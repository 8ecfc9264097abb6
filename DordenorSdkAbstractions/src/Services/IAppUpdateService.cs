/*
 * Decides whether to show the update page and whether an app update should clear the cache.
 */
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IAppUpdateService
    {
        CheckVersionAction CheckIfAppUpdatePageShouldBeDisplayed(CheckVersionData checkVersionData);

        bool ShouldClearChacheOnAppUpdate();
    }
}
