/*
 * Builds the report user from the logged-in user's id and the current IP address, both resolved
 * out of the app container. The result then passes through the overridable OnCreate hook.
 */
using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;

namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public class SentryUserFactory : ISentryUserFactory
    {
        public SentryUser Create()
        {
            SentryUser user = null;

            // These empty strings remain when there is no container. The user is still created,
            // with both values empty rather than null.
            string userId = string.Empty;
            string ipAddress = string.Empty;

            if (AppContainer.Container != null)
            {
                using (var scope = AppContainer.Container.BeginLifetimeScope())
                {
                    var userManager = scope.Resolve<IUserManager>();
                    var ipAddressMonitorService = scope.Resolve<IIpAddressMonitorService>();

                    // A missing user info or a blank id is reported as "user not logged".
                    userId = userManager.UserInfo != null && !string.IsNullOrWhiteSpace(userManager.UserInfo.UserId) ?
                        userManager.UserInfo.UserId : "user not logged";

                    ipAddress = ipAddressMonitorService.CurrentIp;
                }
            }

            user = new SentryUser(userId, ipAddress);

            return OnCreate(user);
        }

        protected virtual SentryUser OnCreate(SentryUser user)
        {
            return user;
        }
    }
}
