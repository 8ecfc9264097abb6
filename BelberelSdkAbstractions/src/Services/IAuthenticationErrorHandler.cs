/*
 * Handles a missing-email authentication error and reports a boolean outcome.
 */
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
	public interface IAuthenticationErrorHandler
	{
		Task<bool> HandleMissingEmailAsync();
	}
}
