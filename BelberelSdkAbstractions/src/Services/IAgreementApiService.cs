/*
 * Agreement API calls that fetch all agreements, fetch a user's agreements, and set one or several
 * user agreements; each returns an ApiResponseWrapper around its response message.
 */
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Video.Agreements.Messages;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IAgreementApiService
    {
        Task<ApiResponseWrapper<GetAgreementsResponse>> GetAgreementsAsync(GetAgreementsArgs args);
        Task<ApiResponseWrapper<GetUserAgreementsResponse>> GetUserAgreementsAsync(GetUserAgreementsArgs args);
        Task<ApiResponseWrapper<SetUserAgreementResponse>> SetUserAgreementAsync(SetUserAgreementArgs args);
        Task<ApiResponseWrapper<SetUserAgreementsResponse>> SetUserAgreementsAsync(SetUserAgreementsArgs args);
    }
}
