/*
 * Animates a player view's size between two measurements. The constructor stores the starting size
 * and the width and height change to the end size. On each animator frame, that change is scaled
 * by the current animated value and the resulting size is applied to the view. Only Width and
 * Height are set on the new measurements.
 */
using System;
using Android.Animation;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Lib.Droid.Extensions;

namespace Belberel.Sdk.Lib.Droid.Infrastructure
{
	public class AnimatorUpdateListener : Java.Lang.Object, ValueAnimator.IAnimatorUpdateListener
	{
		#region {Fields}

		private readonly IDroidPlayerViewLayer view;
		private readonly PlayerMeasurements startingMeasurements;
		private readonly double widthDifference;
		private readonly double heightDifference;

		#endregion

		#region {Constructors}

		/// <summary>
		/// <see cref="AnimatorUpdateListener"/> constructor.
		/// </summary>
		public AnimatorUpdateListener(PlayerMeasurements startingMeasurements, PlayerMeasurements endingMeasurements, IDroidPlayerViewLayer view)
		{

			this.startingMeasurements = startingMeasurements;
			this.widthDifference = endingMeasurements.Width - startingMeasurements.Width;
			this.heightDifference = endingMeasurements.Height - startingMeasurements.Height;

			this.view = view;
		}

		#endregion

		#region {ValueAnimator.IAnimatorUpdateListener}

		/// <summary>
		/// Handles update animation event.
		/// </summary>
		public void OnAnimationUpdate(ValueAnimator valueAnimator)
		{
			// An animated value of 0 gives the starting size and 1 gives the ending size. For
			// example, start width 100, end width 300 and value 0.5 give 100 + 0.5 × 200 = 200.
			var newMeasurements = new PlayerMeasurements
			{
				Width = startingMeasurements.Width + (double)valueAnimator.AnimatedValue * widthDifference,
				Height = startingMeasurements.Height + (double)valueAnimator.AnimatedValue * heightDifference,
			};

			// The same interpolated measurements object is passed as both arguments.
			this.view.SetMeasurements(newMeasurements, newMeasurements);
		}

		#endregion
	}
}
