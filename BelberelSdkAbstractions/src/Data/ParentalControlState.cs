/*
 * Parental-control states; None aliases NotLogged, which is the default value 0.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum ParentalControlState
    {
        NotLogged,
        Disabled,
        Enabled,
        Locked,
        Unlocked,
        None = NotLogged
    }
}
