using Belberel.Sdk.Abstractions.Data;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IContentRightsService
    {
        /// <summary>
        /// Check if user has active right to selected packages contents
        /// </summary>
        /// <param name="productCodenames">Codenames of selected packages</param>
        /// <returns></returns>
        Task<bool> GetPackageRightsAsync(string[] productCodenames);

        /// <summary>
        /// Check rights (ppv/subscription) to recording
        /// </summary>
        /// <param name="channelCodename">Epg channel codename</param>
        /// <returns>RecordingRights</returns>
        Task<RecordingRights> GetRecordingRightsAsync(string channelCodename);
    }
}
