/*
 * Device form factors, with Unknown as the default value 0.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum DeviceType
    {
        Unknown,
        Tablet,
        PersonalComputer,
        Smartphone
    }
}
