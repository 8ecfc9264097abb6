/*
 * Answers catchup and network-recording time questions for a single channel from the current user
 * profile. Each method looks the channel up by id in the profile's available channels. A missing
 * profile, channel list or channel leaves the looked-up value null.
 */
using System;
using System.Linq;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    /// <summary>
    /// Сервис для работы со временными границами приобретённых продуктов, каждого канала в отдельности.
    /// </summary>
    public class ProductExpirationTimeService : IProductExpirationTimeService
    {
        private readonly IUserManager userManager;

        public ProductExpirationTimeService(IUserManager userManager)
        {
            this.userManager = userManager;
        }

        public bool CheckCatchupStartTime(int channelId, DateTimeOffset startTime)
        {
            var result = false;

            var catchupFrom = userManager.UserProfile?.AvailableChannels?
                .FirstOrDefault(c => c.Id == channelId)?.CatchupFrom;

            // Comparing with a null lifted value yields false, so an unknown channel or an unset
            // CatchupFrom fails the check for any start time.
            result = startTime >= catchupFrom;
            
            return result;
        }
        
        public bool CheckNpvrStartTime(int channelId, DateTimeOffset startTime)
        {
            var result = false;

            var npvrFrom = userManager.UserProfile?.AvailableChannels?
                .FirstOrDefault(c => c.Id == channelId)?.NpvrFrom;

            // As with catchup, a null NpvrFrom makes the result false.
            result = startTime >= npvrFrom;
            
            return result;
        }

        public DateTimeOffset GetCatchupExpirationDate(int channelId, DateTimeOffset startTime)
        {
            DateTimeOffset result = default;

            var catchupDeepness = userManager.UserProfile?.AvailableChannels?
                .FirstOrDefault(c => c.Id == channelId)?.CatchupBackDays;

            // Without a catchup depth the method returns default(DateTimeOffset) instead of a
            // computed date.
            if (!catchupDeepness.HasValue)
                return result;

            // The date is counted from the program start, not from now: a start time with a depth
            // of 7 expires exactly 7 days after that start.
            result = startTime.AddDays(catchupDeepness.Value);
          
            return result;
        }
    }
}
