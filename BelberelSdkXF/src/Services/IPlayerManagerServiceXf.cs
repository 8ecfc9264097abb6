/*
 * Adds Xamarin.Forms page tracking to the player manager: current and last page models, page
 * appearing and disappearing notifications, a player scope started with optional cache callbacks,
 * a scope-destroy event and cast connection.
 */
using System;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.XF.Services
{
	public interface IPlayerManagerServiceXf : IPlayerManagerService
	{
		event Action OnPlayerScopeDestroy;

		PageModel CurrentPageModel { get; }

		PageModel LastPageModel { get; }

		Task BeginPlayerScopeAsync(Func<Task> cacheAssetActionAsync = null, Func<Task> deleteCacheAssetActionAsync = null);

		void OnCastConnected();

		void OnPageAppearing(PageModel newPageModel);

		void OnPageDisappearing();
	}
}
