using System;
using Android.App;
using Android.Runtime;
using Android.Widget;
using Android.OS;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Abstractions.Data;
using System.Threading.Tasks;
using System.Collections.Generic;
using Belberel.Sdk.Lib.Droid.Extensions;

namespace Belberel.Sdk.Lib.Droid.Infrastructure
{
	public abstract class DroidPlayerContainer : Fragment, IPlayerContainer
	{
		#region {Fields}

		protected FrameLayout frameLayout;
		private PlayerTransform playerTransform;

		#endregion

		#region {Properties}

		/// <summary>
		/// Gets or sets the dictionary that contains all layers used in player views.
		/// </summary>
		public IDictionary<string, IPlayerViewLayer> PlayerLayersDictionary { get; protected set; }

		/// <summary>
		/// Gets <see cref="IPlayerConfiguration"/> that is shared across player.
		/// </summary>
		public IPlayerConfiguration PlayerConfiguration { get; protected set; }

		/// <summary>
		/// Gets or sets current player state.
		/// </summary>
		public string CurrentPlayerState { get; set; }

		/// <summary>
		/// Determines whether current <see cref="DroidPlayerContainer"/> is active or not.
		/// Technical property that protects ExoPlayer from low-level exceptions.
		/// </summary>
		public bool IsActive { get; set; }
		#endregion

		#region {Constructors}

		protected DroidPlayerContainer()
		{
		}

		protected DroidPlayerContainer(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		#endregion

		#region {Methods}

		/// <summary>
		/// Shows <see cref="IPlayerContainer"/> container.
		/// </summary>
		public abstract void ShowPlayer();

		/// <summary>
		/// Destroys <see cref="IPlayerContainer"/> container.
		/// </summary>
		public abstract void DestroyPlayer();

		#endregion

		#region {Interaction}

		/// <summary>
		/// Sets the player transform for the expected player state. Does nothing by default.
		/// </summary>
		/// <param name="expectedPlayerState"></param>
		/// <returns></returns>
		public virtual Task SetTransformAsync(string expectedPlayerState)
		{
			return Task.FromResult(0);
		}

		/// <summary>
		/// Gets the player transform.
		/// </summary>
		/// <returns></returns>
		public PlayerTransform GetTransform()
		{
			return this.playerTransform;
		}

		/// <summary>
		/// Sets the player transform.
		/// </summary>
		public void SetTransform(PlayerTransform playerTransform)
		{
			this.playerTransform = playerTransform;
			this.frameLayout.TranslationX = (float)playerTransform.TranslationX;
			this.frameLayout.TranslationY = (float)playerTransform.TranslationY;
			this.frameLayout.ScaleX = (float)playerTransform.ScaleX;
			this.frameLayout.ScaleY = (float)playerTransform.ScaleY;
			this.frameLayout.Rotation = (float)playerTransform.Rotation;
		}

		public async Task AnimateTransformAsync(PlayerTransform transform, double duration)
		{
			this.playerTransform = transform;
			var translationXProperty = Android.Animation.PropertyValuesHolder.OfFloat("TranslationX", (float)transform.TranslationX);
			var translationYProperty = Android.Animation.PropertyValuesHolder.OfFloat("TranslationY", (float)transform.TranslationY);
			var scaleXProperty = Android.Animation.PropertyValuesHolder.OfFloat("ScaleX", (float)transform.ScaleX);
			var scaleYProperty = Android.Animation.PropertyValuesHolder.OfFloat("ScaleY", (float)transform.ScaleY);
			var rotationProperty = Android.Animation.PropertyValuesHolder.OfFloat("Rotation", (float)transform.Rotation);

			var animator = Android.Animation.ObjectAnimator.OfPropertyValuesHolder(frameLayout,
				translationXProperty, translationYProperty, scaleXProperty, scaleYProperty, rotationProperty);
			animator.SetDuration((long)(1000 * duration));

			await animator.StartAsync();

			animator.RemoveAllListeners();
			animator.RemoveAllUpdateListeners();
			animator.Dispose();
		}
		#endregion
	}
}
