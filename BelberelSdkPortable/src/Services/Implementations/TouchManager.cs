/*
 * Classifies a single touch gesture from its down point and raises an event at each stage.
 * TouchesBegan stores the down point and clears any cancel. TouchesMoved computes offsets from
 * that point and reports a direction and an axis. TouchesEnded reports a tap when the up point is
 * within 10 units on both axes, and otherwise the direction from the last move's offsets.
 * CancelTouch silences moves and the end until the next TouchesBegan.
 */
using System;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Portable.Services.Implementations
{
	public class TouchManager : ITouchManager
	{
		public event EventHandler<TouchEventArgs> OnTochesBegan;
		public event EventHandler<TouchEventArgs> OnTochesMoved;
		public event EventHandler<TouchEventArgs> OnTochesEnded;

		private PointD downPoint;
		private double horizontalDeviation;
		private double verticalDeviation;
		/// <summary>
		/// Set by CancelTouch and cleared only by TouchesBegan.
		/// </summary>
		private bool canceled;

		public void TouchesBegan(PointD downPoint)
		{
			this.downPoint = downPoint;
			canceled = false;
			OnTochesBegan?.Invoke(this, new TouchEventArgs { DownPoint = this.downPoint });
		}

		public void TouchesMoved(PointD movePoint)
		{
			if (canceled)
				return;

			// Offsets are measured from the down point, not from the previous move, and are kept
			// for TouchesEnded.
			horizontalDeviation = movePoint.X - downPoint.X;
			verticalDeviation = movePoint.Y - downPoint.Y;
			OnTochesMoved?.Invoke(this, new TouchEventArgs
			{
				DownPoint = this.downPoint,
				HorizontalDeviation = horizontalDeviation,
				VerticalDeviation = verticalDeviation,
				Direction = GetTouchDirection(horizontalDeviation, verticalDeviation),
				Line = GetTouchLine(GetTouchDirection(horizontalDeviation, verticalDeviation))
			});
		}

		public void TouchesEnded(PointD upPoint)
		{
			if (canceled)
				return;

			var data = new TouchEventArgs
			                   {
				                   DownPoint = this.downPoint,
				                   HorizontalDeviation = this.horizontalDeviation,
				                   VerticalDeviation = this.verticalDeviation,
			                   };

			// The tap test uses the up point, while the direction below comes from the last move's
			// offsets. Example: down (100, 100) and up (105, 103) is a tap and reports None for
			// both fields.
			if (CheckClick(upPoint))
			{
				data.Direction = PlayerTouchType.None;
				data.Line = PlayerTouchType.None;
			}
			else
			{
				data.Direction = GetTouchDirection(this.horizontalDeviation, this.verticalDeviation);
				data.Line = GetTouchLine(data.Direction);
			}

		    OnTochesEnded?.Invoke(this, data);
		}

		public PlayerTouchType GetTouchDirection(double horizontalDeviation, double verticalDeviation)
		{
			var touchDirection = PlayerTouchType.Undefined;

			// The larger offset wins only if the signed difference of the two offsets exceeds 10
			// in size: offsets (30, 5) give HorizontallyDown and (-8, 3) give HorizontallyUp,
			// while (6, -2) and equal magnitudes stay Undefined.
			if (Math.Abs(horizontalDeviation) > Math.Abs(verticalDeviation) &&
				Math.Abs(horizontalDeviation - verticalDeviation) > 10)
			{
				touchDirection = horizontalDeviation > 0 ? PlayerTouchType.HorizontallyDown : PlayerTouchType.HorizontallyUp;
			}
			else if (Math.Abs(verticalDeviation) > Math.Abs(horizontalDeviation) &&
					 Math.Abs(verticalDeviation - horizontalDeviation) > 10)
			{
				touchDirection = verticalDeviation > 0 ? PlayerTouchType.VerticallyDown : PlayerTouchType.VerticallyUp;
			}

			return touchDirection;
		}

		public PlayerTouchType GetTouchLine(PlayerTouchType touchDirection)
		{
			var touchLine = PlayerTouchType.Undefined;
			// Collapses the four directions onto their axis; None and Undefined map to Undefined.
			if (touchDirection == PlayerTouchType.HorizontallyUp || touchDirection == PlayerTouchType.HorizontallyDown)
				touchLine = PlayerTouchType.Horizontally;
			else if (touchDirection == PlayerTouchType.VerticallyUp || touchDirection == PlayerTouchType.VerticallyDown)
				touchLine = PlayerTouchType.Vertically;
			return touchLine;
		}

		public void CancelTouch()
		{
			canceled = true;
		}

		private bool CheckClick(PointD upPoint)
		{
			// Only a movement strictly under 10 on both axes counts as a tap.
			return Math.Abs(downPoint.X - upPoint.X) < 10 &&
				Math.Abs(downPoint.Y - upPoint.Y) < 10;
		}
	}
}
