/*
 * Asynchronous handler for when a device limit is exceeded.
 */
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
	public interface IAlertOnDevicesLimitExceededHandler
	{
		Task HandleAsync();
	}
}
