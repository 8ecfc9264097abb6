/*
 * Reads agreement definitions and the user's agreement choices, and sends changed choices back to
 * the agreement API. Group definitions come straight from the API. User agreements are read from
 * the user manager's cached profile, which is fetched first when it is not yet loaded. Results are
 * mapped into AgreementModel lists, and after a successful send the cached profile is updated so
 * that later reads and the popup flag match what was sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Agreements;
using Dordenor.Video.Agreements.Messages;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.Mapper;
using Autofac;

namespace Belberel.Sdk.Portable.Services.Implementations
{
	public class UserAgreementService : IUserAgreementService
	{
		readonly IAgreementApiService agreementApiService;
		readonly IDevicePlatform devicePlatform;
		readonly IMapper mapper;
		readonly IResponseHandler responseHandler;
		readonly IUserManager userManager;

		public UserAgreementService(IAgreementApiService agreementApiService, 
			IDevicePlatform devicePlatform,
			IMapper mapper,
			IResponseHandler responseHandler,
			IUserManager userManager)
		{
			this.agreementApiService = agreementApiService;
			this.devicePlatform = devicePlatform;
			this.mapper = mapper;
			this.responseHandler = responseHandler;
			this.userManager = userManager;
		}

		public async Task<List<AgreementModel>> GetAgreementsAsync(string groupCodename)
		{
			var agrements = new List<AgreementModel>();
			var response = await agreementApiService.GetAgreementsAsync(new GetAgreementsArgs
			{
				GroupCodename = groupCodename
			});

			// The mapping runs only inside the handler's callback; if the handler does not invoke
			// it, the caller gets the empty list created above.
			await responseHandler.HandleAsync(response, () =>
			{
				mapper.Map(response.ApiResponse.Agreements, agrements);
			});

			return agrements;
		}

		public async Task<List<AgreementModel>> GetAllUserAgreementsAsync()
		{
			var userAgrements = new List<AgreementModel>();

			// Loads the profile on first use so the cached UserProfile can be read below.
			if (userManager.UserProfile == null)
			{
				await userManager.GetUserProfileAsync();
			}

			if (userManager.UserProfile.Agreements != null)
			{
				mapper.Map(userManager.UserProfile.Agreements, userAgrements);
			}

			return userAgrements;
		}

		public async Task<List<AgreementModel>> GetUserAgreementsAfterLoginAsync()
		{
			var userAgrements = new List<AgreementModel>();

			if (userManager.UserProfile == null)
			{
				await userManager.GetUserProfileAsync();
			}
		
			var userProfile = userManager.UserProfile;
			if (userProfile.Agreements != null && userProfile.AgreementCodenamesAfterLogin != null)
			{
				// Keeps only agreements whose DefinitionCodename is listed in
				// AgreementCodenamesAfterLogin: with codenames ["terms"] and agreements terms and
				// marketing, only terms is mapped.
				var agreementsAfterLogin = userProfile.Agreements
					.Where(a => userProfile.AgreementCodenamesAfterLogin.Any(c => c == a.DefinitionCodename))
					.ToList();

				mapper.Map(agreementsAfterLogin, userAgrements);
			}

			return userAgrements;
		}

		public async Task<bool> SendUserAgreementsAsync(IEnumerable<AgreementModel> agreements)
		{
			var setUserAgreementsData = new SetUserAgreementsArgs
			{
				UserAgreementsToSet = agreements.Select(a => new UserAgreementToSet
				{
					AgreementDefinitionId = a.DefinitionId,
					ValueToSet = a.AgreementValue
				}).ToArray()
			};

			var response = await agreementApiService.SetUserAgreementsAsync(setUserAgreementsData);
			// Stays false unless the response handler runs the callback, in which case the cached
			// profile is also left untouched.
			bool isSuccess = false;
			await responseHandler.HandleAsync(response, () =>
			{
				isSuccess = true;

				foreach (var agreement in agreements)
				{
					// Mirrors each sent value into the matching cached agreement by DefinitionId;
					// sent agreements with no cached match are skipped.
					var userAgreement = userManager.UserProfile.Agreements?.FirstOrDefault(l => l.DefinitionId == agreement.DefinitionId);
					if (userAgreement != null)
						userAgreement.Value = agreement.AgreementValue;
				}

				// The popup flag becomes true while any Mandatory agreement still has Value false,
				// and false when none do or when Agreements is null.
				userManager.UserProfile.ShowAgreementsPopup = userManager.UserProfile.Agreements?.Any(x => x.DefinitionRule.Equals(AgreementRule.Mandatory) && x.Value.Equals(false)) ?? false;
			});

			return isSuccess;
		}
	}
}
