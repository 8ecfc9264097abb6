/*
 * The user token and its validity.
 */
using System;
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ITokenManager
    {
        string Token { get; set; }

        DateTimeOffset? TokenExpirationTime { get; set; }

        TokenValidity TokenValidity { get; }
    }
}
