// Stands in for Xamarin.Essentials' SecureStorage: values kept beside the preferences, in their own JSON file (not encrypted).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private const string FileName = "securestorage.json";

        public static Task<string> GetAsync(string key) => Task.FromResult(Preferences.Read<string>(key, null, FileName));

        public static Task SetAsync(string key, string value)
        {
            Preferences.Write(key, value, FileName);
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            var found = Preferences.Read<string>(key, null, FileName) != null;
            Preferences.Write(key, null, FileName);
            return found;
        }
    }
}
