// Stand-in for the backend's Dordenor.Video.Adverts.Messages contracts: data shapes with the members the SDKs use.
namespace Dordenor.Video.Adverts.Messages
{
    public class GetAdvertsResponse
    {
    }
}
