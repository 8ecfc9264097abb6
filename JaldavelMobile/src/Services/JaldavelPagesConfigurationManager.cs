/*
 * Extends the page configuration so that pages of type Collection open as a collection page,
 * showing VOD assets in the recommended-asset tile layout.
 */
using Autofac.Features.Indexed;
using Dordenor.Sdk.Abstractions.Services;
using DordenorGo.Sdk.Abstractions.Infrastructure;
using DordenorGo.Sdk.Abstractions.Models;
using DordenorGo.Sdk.Portable.Utils;
using DordenorGo.Sdk.XF.Pages;
using DordenorGo.Sdk.XF.Services.Implementations;

namespace Jaldavel.Mobile.Services
{
    public class JaldavelPagesConfigurationManager : FormsPagesConfigurationManager
    {
        public JaldavelPagesConfigurationManager(IIndex<string, IPagesConfig> pagesConfigs, IUserManager userManager) : base(pagesConfigs, userManager)
        {
            // When the base constructor leaves the map null, the Collection entry is not added and
            // the base configuration stays as it is.
            if (PageTypesMap != null)
            {
                PageTypesMap["Collection"] = (typeof(CollectionPage), new VodsPageParameters("Collection")
                {
                   LayoutKind = AssetLayoutUtil.GetLayoutKind("recommended-vod-asset") 
                });
            }
        }
        
    }
}
