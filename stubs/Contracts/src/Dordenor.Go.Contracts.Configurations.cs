// Stand-in for the backend's Dordenor.Go.Contracts.Configurations contracts: data shapes with the members the SDKs use.
namespace Dordenor.Go.Contracts.Configurations
{
    public class AuthenticationConfig
    {
        public enum DataType
        {
            Email,
            Pin,
            Plain
        }
    }

    public enum ChannelListFavoritesDisplayOption
    {
        None,
        All
    }
}
