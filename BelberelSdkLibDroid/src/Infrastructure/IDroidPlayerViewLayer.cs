/*
 * Android player view layer carrying its View and able to refresh its layout.
 */
using Android.Views;
using Belberel.Sdk.Abstractions.Infrastructure;

namespace Belberel.Sdk.Lib.Droid.Infrastructure
{
    public interface IDroidPlayerViewLayer : IPlayerViewLayer
    {
        View LayerView { get; set; }

        void RefreshLayout();
    }
}
