/*
 * Loads the banners for a named slot and prepares them for display. GetBannersAsync calls the
 * banners API and hands the response to the response handler with a callback that builds the
 * banner models through the factory, optionally overriding the slot template. UpdateBanners then
 * fills in a date description and a progress value for each banner that has both a start and a
 * stop time. If the handler does not run the callback, the empty sequence is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;
using Belberel.Sdk.Portable.Utils;
using Dordenor.Video.Banners.Contracts.Messages;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using JetBrains.Annotations;
using Xamarin.Essentials;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    [UsedImplicitly]
    public class BannersService : IBannersService
    {
        private readonly IBannersApiService bannersApiService;
        private readonly IResponseHandler responseHandler;
        private readonly IBannersFactory bannersFactory;
        private readonly IDayFormatService dayFormatService;

        private const double ratio = 16 / 9d;

        public BannersService(
            IBannersApiService bannersApiService,
            IResponseHandler responseHandler,
            IBannersFactory bannersFactory,
            IDayFormatService dayFormatService)
        {
            this.bannersApiService = bannersApiService;
            this.responseHandler = responseHandler;
            this.bannersFactory = bannersFactory;
            this.dayFormatService = dayFormatService;
        }

        public async Task<IEnumerable<IBannerTileModel>> GetBannersAsync(string slotCodename)
        {
            // An empty override means the slot's own template is used.
            return await GetBannersAsync(slotCodename, string.Empty);
        }

        public async Task<IEnumerable<IBannerTileModel>> GetBannersAsync(string slotCodename,
                                                                         string
                                                                             overrideTemplateName)
        {
            var banners = Enumerable.Empty<IBannerTileModel>();

            var response = await bannersApiService.GetBannersAsync(new GetBannersArgs
                                                                   {
                                                                       SlotCodename = slotCodename
                                                                   });
            // banners is replaced only if the handler runs this callback. A missing Slot in the
            // response becomes a new SlotResult, and the factory later gives its blank template a
            // default.
            await responseHandler.HandleAsync(response, async () =>
                                                        {
                                                            var slotResult = response.ApiResponse.Slot ?? new SlotResult();
                                                            if (!string.IsNullOrWhiteSpace(overrideTemplateName))
                                                            {
                                                                slotResult.Template = overrideTemplateName;
                                                            }
                                                            banners = await bannersFactory.CreateBannersAsync(
                                                                          response.ApiResponse.Banners, slotResult);
                                                        });
            
            // This also runs on an empty result. UpdateBanners is public, so it can be called
            // again on banners already fetched to refresh their progress.
            UpdateBanners(banners);
            return banners;
        }
        public void UpdateBanners(IEnumerable<IBannerTileModel> banners)
        {
            foreach (var banner in banners)
            {
                // Banners missing either time are left untouched.
                if (banner.Start != null && banner.Stop != null)
                {
                    banner.AssetDateDescription =
                        this.dayFormatService.GetAssetDay(banner.Start.Value,
                                                          banner.Stop.Value, 5, false);

                    // Progress is computed by EpgUtil.GetProgressValue only while the current time
                    // lies within Start and Stop, both bounds included. Before the start or after
                    // the stop it is reset to 0.
                    var currentTime = DateTimeOffset.Now;

                    if (banner.Start <= currentTime
                        && banner.Stop >= currentTime)
                    {
                        banner.Progress =
                            EpgUtil.GetProgressValue(banner.Start.Value, banner.Stop.Value);
                    }
                    else
                    {
                        banner.Progress = 0;
                    }
                }
            }
        }
    }
}
