/*
 * Marks a page whose navigation bar shows no cast button.
 */
namespace Dordenor.Sdk.XF.Pages
{
    public interface IRemoveCastFromNavigation
    {
    }
}
