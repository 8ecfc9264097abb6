// Stand-in for the backend's Dordenor.Belberel.VideoTest.Contracts: the speed test configuration shapes.
using System.Collections.Generic;

namespace Dordenor.Belberel.VideoTest.Contracts
{
    public class VideoTestConfiguration
    {
        public List<VideoTestFile> FileArray { get; set; }

        public int NumberOfIterations { get; set; }

        public int Timeout { get; set; }

        public List<VideoTestSpeedStep> SpeedSteps { get; set; }
    }

    public class VideoTestFile
    {
        public string FileUrl { get; set; }

        public long FileSize { get; set; }
    }

    public class VideoTestSpeedStep
    {
        public double SpeedTo { get; set; }

        public string Message { get; set; }
    }
}
