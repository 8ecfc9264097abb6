/*
 * Declares fetching agreements by group codename, all user agreements or those after login, and
 * sending a set of agreements with a bool outcome.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IUserAgreementService
    {
        Task<List<AgreementModel>> GetAgreementsAsync(string groupCodename);
        Task<List<AgreementModel>> GetAllUserAgreementsAsync();
        Task<List<AgreementModel>> GetUserAgreementsAfterLoginAsync();
        Task<bool> SendUserAgreementsAsync(IEnumerable<AgreementModel> agreements);
    }
}
