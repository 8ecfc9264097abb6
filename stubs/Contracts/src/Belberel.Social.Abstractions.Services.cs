// Stand-in for the social login library's Belberel.Social.Abstractions.Services: the login service as the SDK calls it.
using System.Threading.Tasks;

namespace Belberel.Social.Abstractions.Services
{
    public interface ISocialLoginService
    {
        Task LogoutAsync();
    }
}
