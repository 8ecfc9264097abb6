/*
 * Holds the app-wide Autofac container in a static property and checks registrations against it.
 * With no container set, the check returns false.
 */
using Autofac;

namespace Dordenor.Sdk.Portable.Infrastructure
{
    public static class AppContainer
    {
        public static IContainer Container { get; set; }


        public static bool CheckIsTypeRegistred<T>()
        {
            bool result = false;

            if (Container != null)
            {
                result = Container.IsRegistered<T>();
            }

            return result;
        }
    }
}
