/*
 * Base for API services that point a shared IHttpClientService at the configured host.
 * Construction sets the base URL from AppSettings.ApiHost with this service's API version, then
 * subscribes to HostChanged so each later host change re-points it with the same version. The
 * subscription lasts until Dispose, which releases it once; later Dispose calls do nothing.
 */
using System;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public abstract class DordenorApiService : IDisposable
    {
		protected readonly IHttpClientService httpClientService;
        protected readonly AppSettings appSettings;
		protected IDisposable hostChangedSubscription;
	    protected bool disposed;

		public DordenorApiService(IHttpClientService httpClientService, AppSettings appSettings) : this(httpClientService, appSettings, appSettings.ApiVersion)
		{
		}

	    /// <summary>
	    /// Set to empty before either constructor body runs; the three-argument constructor then
	    /// overwrites it, so SetApiBaseUrl sees the version that was passed in.
	    /// </summary>
	    protected string apiVersion = string.Empty;
		public DordenorApiService(IHttpClientService httpClientService, AppSettings appSettings, string apiVersion)
		{
            this.httpClientService = httpClientService;
            this.appSettings = appSettings;
            this.apiVersion = apiVersion;

            this.SetApiBaseUrl(this.appSettings.ApiHost);

            this.hostChangedSubscription = this.appSettings.HostChanged.Subscribe(apiHost =>
            {
                this.SetApiBaseUrl(apiHost);
            });
        }

        protected void SetApiBaseUrl(string apiHost)
        {
            this.httpClientService.SetApiBaseUrl(apiHost, this.apiVersion);
        }

		public void Dispose()
		{
			this.Dispose(true);

			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (this.disposed)
			{
				return;
			}

			if (disposing)
			{
				this.hostChangedSubscription?.Dispose();
				this.hostChangedSubscription = null;
			}

			this.disposed = true;
		}
	}
}
