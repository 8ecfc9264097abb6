// Stand-in for the backend's Dordenor.Video.Contracts.Statistics contracts: data shapes with the members the SDKs use.
namespace Dordenor.Video.Contracts.Statistics
{
    public class SpeedTestInfo
    {
        public string Message { get; set; }

        public double SpeedTo { get; set; }

        public double MeasuredSpeed { get; set; }
    }
}
