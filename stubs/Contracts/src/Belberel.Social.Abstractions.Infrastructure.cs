// Stand-in for the social login library's Belberel.Social.Abstractions.Infrastructure: the keys social login services are registered under (none here).
namespace Belberel.Social.Abstractions.Infrastructure
{
    public static class SocialConstants
    {
        public static class Services
        {
        }
    }
}
