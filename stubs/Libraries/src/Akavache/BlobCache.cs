// Stands in for Akavache's BlobCache: the application name and the one-time set-up call.
namespace Akavache
{
    public static class BlobCache
    {
        public static string ApplicationName { get; set; }

        public static bool IsInitialized { get; private set; }

        public static void EnsureInitialized()
        {
            IsInitialized = true;
        }
    }
}
