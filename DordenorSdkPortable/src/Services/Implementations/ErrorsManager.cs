/*
 * Keeps registered ErrorDefinitions keyed by their code enum and falls back to a single Unknown
 * definition on any miss. Every lookup returns a clone, so callers can change what they receive
 * without altering the registry.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Definitions;
using Dordenor.Sdk.Abstractions.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class ErrorsManager : IErrorsManager
    {
        public ErrorDefinition GetErrorDefinition(Enum code)
        {
            // A null or Unknown code skips the dictionary and returns a copy of the Unknown
            // definition.
            if (code == null || code.Equals(DordenorSdkErrorCode.Unknown))
                return unknownErrorDefinition.Clone();

            if (!errorDefinitions.TryGetValue(code, out ErrorDefinition errorDefinition))
            {
                errorDefinition = unknownErrorDefinition;
            }

            return errorDefinition?.Clone();
        }

        /// <summary>
        /// Returns the first definition that passes the filter, in the dictionary's enumeration
        /// order, or a copy of the Unknown definition.
        /// </summary>
        public ErrorDefinition GetErrorDefinition(Func<ErrorDefinition, bool> filter) => 
            (errorDefinitions.Values.FirstOrDefault(filter) ?? unknownErrorDefinition).Clone();

        public void RegisterErrors(IEnumerable<ErrorDefinition> errorDefinitions)
        {
            foreach(var errorDefinition in errorDefinitions)
            {
                // Indexer assignment means a later definition with the same code replaces the
                // earlier one.
                this.errorDefinitions[errorDefinition.Code] = errorDefinition;
            }
        }

        private Dictionary<Enum, ErrorDefinition> errorDefinitions = new Dictionary<Enum, ErrorDefinition>();
        /// <summary>
        /// Shared fallback; only clones of it leave this class.
        /// </summary>
        private ErrorDefinition unknownErrorDefinition = new ErrorDefinition(DordenorSdkErrorCode.Unknown, "sdk.unhandledException");
    }
}
