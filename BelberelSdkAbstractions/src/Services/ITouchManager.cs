/*
 * Declares touch tracking. Began, moved and ended calls take a PointD, alongside three events for
 * the same phases carrying TouchEventArgs. It also covers direction and line classification from
 * deviations, and cancelling a touch.
 */
using System;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Infrastructure;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface ITouchManager
    {
        event EventHandler<TouchEventArgs> OnTochesBegan;
        event EventHandler<TouchEventArgs> OnTochesMoved;
        event EventHandler<TouchEventArgs> OnTochesEnded;
        void TouchesBegan(PointD downPoint);
        void TouchesMoved(PointD movePoint);
        void TouchesEnded(PointD upPoint);
        PlayerTouchType GetTouchDirection(double horizontalDeviation, double verticalDeviation);
        PlayerTouchType GetTouchLine(PlayerTouchType touchType);
        void CancelTouch();
    }
}
