using Dordenor.Sdk.Abstractions.Data;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IParentalControlManager
    {
        /// <summary>
        /// Gets set value of parental control.
        /// </summary>
        ParentalControl ParentalControl { get; }

        /// <summary>
        /// Retrieves parental control value set on the server (for future use).
        /// </summary>
        Task<bool> GetAgeLimitAttributeAsync();

        /// <summary>
        /// Saves parantal control value server (for future use).
        /// </summary>
        Task<bool> SetAgeLimitAttributeAsync(int? parentalControlMaxAge);

        /// <summary>
        /// Saves parental control value from fetched user attributes.
        /// </summary>
        void SaveParentalControlFromAttributes(Dictionary<string, object> attributes);

        /// <summary>
        /// Sets current parental value to default.
        /// </summary>
        void ResetParentalControl();
    }
}
