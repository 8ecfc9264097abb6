/*
 * Login data kept in secure storage: user name, password and extra fields.
 */
using System.Collections.Generic;

namespace Belberel.Sdk.Abstractions.Definitions
{
    public class CredentialsContainer
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public IDictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();
    }
}
