// Stands in for Xamarin.Essentials' Preferences: values kept in a JSON file in a folder under the user's local application data.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly object locker = new object();

        internal static string StorageFolder =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "XamarinEssentialsStub");

        public static string Get(string key, string defaultValue) => Read(key, defaultValue);

        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue);

        public static int Get(string key, int defaultValue) => Read(key, defaultValue);

        public static void Set(string key, string value) => Write(key, value);

        public static void Set(string key, int value) => Write(key, value);

        public static void Set(string key, bool value) => Write(key, value);

        internal static T Read<T>(string key, T defaultValue, string file = "preferences.json")
        {
            lock (locker)
            {
                var values = Load(file);
                return values.TryGetValue(key, out var value) && value != null ? (T)Convert.ChangeType(value, typeof(T)) : defaultValue;
            }
        }

        internal static void Write(string key, object value, string file = "preferences.json")
        {
            lock (locker)
            {
                var values = Load(file);
                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = value;
                }

                Directory.CreateDirectory(StorageFolder);
                File.WriteAllText(Path.Combine(StorageFolder, file), JsonConvert.SerializeObject(values));
            }
        }

        private static Dictionary<string, object> Load(string file)
        {
            var path = Path.Combine(StorageFolder, file);
            return File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) ?? new Dictionary<string, object>()
                : new Dictionary<string, object>();
        }
    }
}
