/*
 * Opens outside addresses in the device browser.
 */
using System;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IExternalLinksService
    {
        void OpenFaq();

        void OpenDeviceBrowserPage(Uri uri, string analiticsPageCodename);

        void OpenDeviceBrowserPage(string pageRouteSettingCodename, string analiticsPageCodename);
    }
}
