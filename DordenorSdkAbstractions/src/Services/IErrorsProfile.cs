/*
 * A module's error definitions.
 */
using System.Collections.Generic;
using Dordenor.Sdk.Abstractions.Definitions;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IErrorsProfile
    {
        IEnumerable<ErrorDefinition> LoadErrorDefinitions();
    }
}
