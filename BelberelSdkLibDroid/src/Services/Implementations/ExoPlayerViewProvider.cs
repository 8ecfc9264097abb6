/*
 * Inflates the belberel_exo_player_view layout with the current activity's inflater and no parent,
 * and returns it as a PlayerView, or null if its root is another type.
 */
using Android.App;
using Com.Google.Android.Exoplayer2.UI;

namespace Belberel.Sdk.Lib.Droid.Services.Implementations
{
	public class ExoPlayerViewProvider : IExoPlayerViewProvider
	{
		#region {Public}

		public PlayerView GetExoPlayerView()
		{
			return Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.LayoutInflater.Inflate(Resource.Layout.belberel_exo_player_view, null) as PlayerView;
		}

		#endregion
	}
}
