using System;
using Autofac;
using Belberel.Sdk.Portable.AppStart;
using Dordenor.Sdk.Abstractions.Services;
using Jaldavel.Tests.Portable;

namespace Jaldavel.Tests.BelberelPortable
{
    // The portable container with the Belberel portable module and the "sdk" strings the app would register.
    public static class BelberelPortableContainer
    {
        public static IContainer Build(Action<ContainerBuilder> platform = null)
        {
            var container = PortableContainer.Build("en", b =>
            {
                b.RegisterModule(new BelberelSdkPortableModule());
                platform?.Invoke(b);
            });
            container.Resolve<IStringsService>().RegisterStrings("sdk", typeof(BelberelPortableContainer).Assembly, "en", "BelberelPortable.Strings");

            return container;
        }
    }
}
