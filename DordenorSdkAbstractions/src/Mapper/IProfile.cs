/*
 * A set of maps that registers itself when configured.
 */
namespace Dordenor.Sdk.Abstractions.Mapper
{
    public interface IProfile
    {
        void Configure();
    }
}
