using Belberel.Sdk.Abstractions.Definitions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    /// <summary>
    /// Service allowing to store user credentials on device.
    /// Credentials are used to automatically login user on application start if Remember me"
    /// feature is enabled
    /// </summary>
    public interface ICredentialsService
    {
        /// <summary>
        /// Gets credentials for current user.
        /// </summary>
        /// <returns>An object containing username and password. If no user credentials are available, the object will contain empty strings.</returns>
        Task<CredentialsContainer> GetCredentialsAsync();

        /// <summary>
        /// Sets credentials for current user.
        /// </summary>
        /// <param name="credentials">An object containing username and password to be stored for the current user. If the object is null, <see cref="DeleteCredentials()"/> method is called.</param>
        Task SaveCredentialsAsync(CredentialsContainer credentials);

        /// <summary>
        /// Sets credentials for current user.
        /// </summary>
        /// <param name="userName">Username to be stored</param>
        /// <param name="password">Password to be stored</param>
        Task SaveCredentialsAsync(string userName, string password);

        /// <summary>
        /// Sets credentials and custom fields for current user.
        /// </summary>
        /// <param name="userName">Username to be stored</param>
        /// <param name="password">Password to be stored</param>
        /// <param name="customFields">List of property key-value pairs to be saved with the current user credentials</param>
        Task SaveCredentialsAsync(string userName, string password, IDictionary<string, string> customFields);

        /// <summary>
        /// Updates password for saved user credentials.
        /// </summary>
        /// <param name="newPassword">New password to be updated</param>
        Task UpdatePasswordAsync(string newPassword);

        /// <summary>
        /// Retrieves custom user credentials property for the given key.
        /// </summary>
        /// <param name="key">Property key used to retrieve a value</param>
        /// <returns>Credentials property value for the specified key or <i>null</i>.</returns>
        Task<string> GetCustomPropertyAsync(string key);

        /// <summary>
        /// Retrieves all custom user credentials properties.
        /// </summary>
        /// <returns>User credentials properties as key-value dictionary. Empty dictionary if no user credentials saved.</returns>
        Task<IDictionary<string, string>> ReadAllCustomPropertiesAsync();

        /// <summary>
        /// Removes current user credentials.
        /// </summary>
        void DeleteCredentials();
    }
}
