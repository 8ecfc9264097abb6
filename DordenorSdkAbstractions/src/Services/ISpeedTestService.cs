/*
 * Measures the download speed.
 */
using System.Threading.Tasks;
using Dordenor.Video.Contracts.Statistics;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ISpeedTestService
    {
        Task<SpeedTestInfo> MeasureConnectionSpeedAsync();
    }
}
