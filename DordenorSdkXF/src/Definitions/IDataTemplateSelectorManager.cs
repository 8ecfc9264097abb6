/*
 * A template selector that exposes the templates it has built so far.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Definitions
{
    public interface IDataTemplateSelectorManager
    {
        IDictionary<string, DataTemplate> GetCurrentDataTemplates();
    }
}
