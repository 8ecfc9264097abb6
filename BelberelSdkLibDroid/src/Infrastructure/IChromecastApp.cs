/*
 * Exposes the Cast receiver application id an app supplies.
 */
namespace Belberel.Sdk.Lib.Droid.Infrastructure
{
    public interface IChromecastApp
    {
        string CastAppId { get; }
    }
}
