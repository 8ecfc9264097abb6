/*
 * The Xamarin.Forms bootstrap handed to the start actions.
 */
using Dordenor.Sdk.Abstractions.AppStart;

namespace Dordenor.Sdk.XF.AppStart
{
    public interface IBootstrapXF : IBootstrap
    {
    }
}
