/*
 * The signed-in user as the SDK knows them.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public class UserInfo
    {
        public string UserId { get; set; }

        public string DisplayName { get; set; }
    }
}
