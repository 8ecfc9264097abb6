/*
 * Keeps settings in one key-to-object dictionary that SetSettings swaps wholesale, and reads them
 * back raw or converted to a requested type: JObject values deserialize through Json.NET, and
 * other values go through Convert.ChangeType.
 */
using Dordenor.Sdk.Abstractions.Services;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class SettingsManager : ISettingsManager
    {
        Dictionary<string, object> settings;
        
        public SettingsManager()
        {
            this.settings = new Dictionary<string, object>();
        }

        public object GetSetting(string key)
        {
            // A missing key leaves value null rather than throwing.
            this.settings.TryGetValue(key, out var value);
            return value;
        }

        public T GetSetting<T>(string key)
        {
            var obj = GetSetting(key);
            if (obj == null)
                return default(T);

            return GetSettingValue<T>(obj);
        }

        public T GetSetting<T>(string key, T defaultValue)
        {
            var obj = GetSetting(key);
            if (obj == null)
                return defaultValue;

            return GetSettingValue<T>(obj);
        }

        public void SetSettings(Dictionary<string, object> settings)
        {
            // Stores the caller's dictionary itself, so later changes to it are visible here.
            this.settings = settings;
        }

        private T GetSettingValue<T>(object obj)
        {
            var jsonValue = obj as JObject;
            T resultValue;
            if (jsonValue != null)
            {
                resultValue = jsonValue.ToObject<T>();
            }
            else
            {
                // For example, a stored long 5 read as int gives 5; a value that cannot be
                // converted makes ChangeType throw.
                resultValue = (T)Convert.ChangeType(obj, typeof(T));
            }
            return resultValue;
        }
    }
}
