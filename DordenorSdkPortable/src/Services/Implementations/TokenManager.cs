/*
 * Classifies the stored token by its expiration time alone. No expiration gives Missing, a time
 * later than the local clock gives Valid, and anything else gives Expired.
 */
using System;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class TokenManager : ITokenManager
    {
        public string Token { get; set; }
        public DateTimeOffset? TokenExpirationTime { get; set; }

        public TokenValidity TokenValidity
        {
            get
            {
                var result = TokenValidity.Missing;
                // Token itself is never inspected, so a set token with no expiration still reads
                // as Missing.
                if(TokenExpirationTime != null)
                {
                    if(TokenExpirationTime > DateTimeOffset.Now)
                    {
                        result = TokenValidity.Valid;
                    }
                    else
                    {
                        result = TokenValidity.Expired;
                    }
                }
                return result;
            }
        }
    }
}
