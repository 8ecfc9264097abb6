/*
 * Downloads a DASH MPD manifest over HTTP, deserializes it with XmlSerializer into Data.MPD, and
 * answers queries about it. LoadManifestAsync must be awaited before any query. The loaded flag is
 * set even when loading fails, and in that case the manifest stays null, so IsLive returns false
 * and GetAvailabilityStartTime returns null.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Sdk.Portable.Logging;
using Dordenor.Sdk.Portable.Sentry.Data;

namespace Belberel.Sdk.Portable.Infrastructure
{
	public class DashManifestHandler
	{
		Data.MPD manifest;
		bool isLoaded;

        public DashManifestHandler() { }

		public async Task LoadManifestAsync(string mpdUrl)
		{
			try
			{
				// The buffer limit is raised to Int32.MaxValue so that a large manifest is not cut
				// off by the default response size limit.
				using (var client = new HttpClient { MaxResponseContentBufferSize = Int32.MaxValue })
				using (var oStream = await client.GetStreamAsync(mpdUrl).ConfigureAwait(false))
				{
					var serializer = new XmlSerializer(typeof(Data.MPD));

					using (var reader = XmlReader.Create(oStream))
					{
						this.manifest = (Data.MPD)serializer.Deserialize(reader);
						return;
					}
				}
			}
			catch (Exception ex)
			{
                // The error is reported and swallowed, so callers cannot tell a failed load from
                // an empty result except by the null answers that follow.
                ex.SendToSentry(ErrorLevel.Critical);
                return;
			}
			finally
			{
				// Runs on success and on failure alike, so the guards in the queries pass after
				// any completed load attempt.
				this.isLoaded = true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether source is live
		/// <remarks>Dependency: Load manifest before accessing property</remarks>
		/// </summary>
		public bool IsLive
		{
			get
			{
				Contract.Requires<ArgumentNullException>(isLoaded, "Please call DashManifestHandler.LoadManifestAsync() before accessing any property.");
				// When the manifest is null, null compared with "dynamic" gives false. ToLower
				// makes "Dynamic" and "DYNAMIC" count as live.
				return this.manifest?.type.ToLower() == "dynamic";
			}
		}

		/// <summary>
		/// Gets the date-time when the manifest file form which the tile is placed was created.
		/// Used in dynamic timeline DVR mode.
		/// </summary>
		public DateTimeOffset? GetAvailabilityStartTime()
		{
			Contract.Requires<ArgumentNullException>(isLoaded, "Please call DashManifestHandler.LoadManifestAsync() before accessing any method.");

			if (this.manifest == null)
				return null;

			DateTimeOffset? availabilityStartTime = null;
			DateTimeOffset availabilityStartTimeReal;
			// A missing or unparsable value leaves the result null instead of throwing.
			if (DateTimeOffset.TryParse(this.manifest.availabilityStartTime, out availabilityStartTimeReal))
			{
				availabilityStartTime = availabilityStartTimeReal;
			}

			return availabilityStartTime;
		}
	 }
}
