/*
 * Stores one CredentialsContainer per app name and environment as JSON in Xamarin.Essentials
 * SecureStorage. Every save runs under a static semaphore: it reads the stored container, changes
 * fields and writes the whole container back, so overlapping saves from any instance cannot
 * overwrite each other's changes. Reads take no lock and return an empty container when nothing is
 * stored. DeleteCredentials removes the entry directly.
 */
using Dordenor.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Definitions;
using Belberel.Sdk.Abstractions.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class CredentialsService : ICredentialsService
    {
        /// <summary>
        /// Example: AppName "App" and Environment "Dev" give the key "App-Dev-credentials".
        /// </summary>
        private const string CredentialsKeyFormat = "{0}-{1}-credentials";
        private readonly string credentialsKey;
        
        /// <summary>
        /// Static with a count of 1, so only one read-modify-write runs at a time across all
        /// instances.
        /// </summary>
        private static SemaphoreSlim SecureStorageSemaphore =new SemaphoreSlim(1, 1);
        
        private ICredentialsService credentialsServiceImplementation;
        
        public CredentialsService(AppSettings appSettings)
        {
            credentialsKey = string.Format(CredentialsKeyFormat, appSettings.AppName, appSettings.Environment);
        }

        public async Task<CredentialsContainer> GetCredentialsAsync()
        {
            var json = await SecureStorage.GetAsync(credentialsKey);
            CredentialsContainer container = null;
            if (!string.IsNullOrWhiteSpace(json))
            {
                container = JsonConvert.DeserializeObject<CredentialsContainer>(json);
            }

            // Callers always get a container; empty or whitespace JSON, or JSON that deserializes
            // to null, yields a new one.
            return container ?? new CredentialsContainer();
        }

        public async Task UpdatePasswordAsync(string newPassword)
        {
            await SecureStorageSemaphore.WaitAsync();
            try
            {
                // GetCredentialsAsync takes no lock, so calling it while holding the semaphore
                // cannot deadlock.
                var container = await GetCredentialsAsync();
                container.Password = newPassword;
                await SaveCredentialsInternalAsync(container);
            }
            finally
            {
                SecureStorageSemaphore.Release();
            }
        }

        public async Task SaveCredentialsAsync(string userName, string password)
        {
            await SecureStorageSemaphore.WaitAsync();
            try
            {
                var container = await GetCredentialsAsync();
                container.UserName = userName;
                container.Password = password;

                await SaveCredentialsInternalAsync(container);
            }
            finally
            {
                SecureStorageSemaphore.Release();
            }
        }

        public async Task SaveCredentialsAsync(string userName, string password, IDictionary<string, string> customFields)
        {
            await SecureStorageSemaphore.WaitAsync();
            try
            {
                var container = await GetCredentialsAsync();
                container.UserName = userName;
                container.Password = password;
                // Replaces the stored Properties dictionary as a whole rather than merging keys.
                container.Properties = customFields;
            
                await SaveCredentialsInternalAsync(container);
            }
            finally
            {
                SecureStorageSemaphore.Release();
            }
        }

        public async Task SaveCredentialsAsync(CredentialsContainer credentials)
        {
            await SecureStorageSemaphore.WaitAsync();
            try
            {
                // Writes the given container as is, replacing whatever was stored.
                await SaveCredentialsInternalAsync(credentials);
            }
            finally
            {
                SecureStorageSemaphore.Release();
            }
        }

        /// <summary>
        /// Every caller holds SecureStorageSemaphore around this write.
        /// </summary>
        private async Task SaveCredentialsInternalAsync(CredentialsContainer credentials)
        {
            var json = JsonConvert.SerializeObject(credentials);
            await SecureStorage.SetAsync(credentialsKey, json);
        }

        public async Task<string> GetCustomPropertyAsync(string key)
        {            
            var credentials = await GetCredentialsAsync();
            credentials.Properties.TryGetValue(key, out string value);
            // A missing key returns null.
            return value;
        }

        public async Task<IDictionary<string, string>> ReadAllCustomPropertiesAsync()
        {
            var credentials = await GetCredentialsAsync();
            return credentials.Properties;
        }

        public void DeleteCredentials()
        {
            // Synchronous and not guarded by the semaphore.
            SecureStorage.Remove(credentialsKey);
        }
    }
}
