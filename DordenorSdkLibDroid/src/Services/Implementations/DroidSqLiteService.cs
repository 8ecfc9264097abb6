/*
 * Builds SQLite database file paths in the app's personal documents folder.
 */
using System;
using System.IO;
using Android.Content;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.Portable.Services;
using Plugin.CurrentActivity;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidSqLiteService : ISqLiteService
    {
        /// <summary>
        /// Appends ".db3" to the name: "cache" becomes "&lt;documents&gt;/cache.db3".
        /// </summary>
        public string GetDbFilePath(string filename)
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), filename + ".db3");

            return path;
        }
    }
}
