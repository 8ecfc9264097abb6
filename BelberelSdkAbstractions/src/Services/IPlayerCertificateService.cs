/*
 * Declares a synchronous getter returning the FairPlay certificate as a string.
 */
namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerCertificateService
    {
        string GetFairPlayCertificate();
    }
}
