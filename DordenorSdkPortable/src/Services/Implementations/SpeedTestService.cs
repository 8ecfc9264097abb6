/*
 * Measures download speed from the VideoTestConfiguration JSON stored in the settings. Each test
 * file, smallest first, is fetched NumberOfIterations times; bytes and elapsed milliseconds are
 * summed, and the average rate picks a speed tier. A timeout ends the run early but keeps the
 * totals so far, while any other failure is reported through the Sentry client and yields an error
 * result with zero speeds. Missing configuration or an empty file list also yields that error
 * result.
 */
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Belberel.VideoTest.Contracts;
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dordenor.Video.Contracts.Statistics;
using Newtonsoft.Json.Linq;
using System.Reactive;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class SpeedTestService : ISpeedTestService
    {
        readonly ISettingsManager settingsManager;
        readonly IStringsService stringService;
        readonly ISentryClient sentryClient;

        public SpeedTestService(
            ISettingsManager settingsManager,
            IStringsService stringService,
            ISentryClient sentryClient)
        {
            this.settingsManager = settingsManager;
            this.stringService = stringService;
            this.sentryClient = sentryClient;
        }

        public async Task<SpeedTestInfo> MeasureConnectionSpeedAsync()
        {
            SpeedTestInfo resultInfo;
            // A stored value that is not a JObject makes this cast throw; a missing key gives null
            // and so the error result.
            var jsonValue = (JObject)settingsManager.GetSetting("Belberel.VideoTest.Config.VideoTestConfiguration");
            VideoTestConfiguration configuration = jsonValue?.ToObject<VideoTestConfiguration>();
            if (configuration == null || configuration.FileArray?.Any() != true || configuration.SpeedSteps?.Any() != true)
            {
                resultInfo = new SpeedTestInfo()
                {
                    Message = stringService.Format("sdk.errorOccurred"),
                    MeasuredSpeed = 0,
                    SpeedTo = 0
                };
            }
            else
            {
                using (HttpClient client = new HttpClient())
                {
                    long totalBytes = 0;
                    long totalTimeMs = 0;
                    Stopwatch watch = new Stopwatch();
                    double averageKbytesPerSec;

                    // With ascending size, a timeout, which breaks out of the file loop, skips
                    // only the larger files.
                    var containerArray = configuration.FileArray.OrderBy(f => f.FileSize);
                    foreach (var file in containerArray)
                    {
                        try
                        {
                            for (int i = 0; i < configuration.NumberOfIterations; i++)
                            {
                                // The timestamp query, precise to the second, makes request URLs
                                // differ between seconds.
                                string randomFactor = "?nnn=" + DateTime.Now.ToString("yyyyMMddHHmmss");
                                string requestUrl = $"{file.FileUrl}{randomFactor}";
                                using (var source = new CancellationTokenSource(TimeSpan.FromSeconds(configuration.Timeout)))
                                {
                                    watch.Start();

                                    var downloadFileTask = client.GetByteArrayAsync(requestUrl);
                                    var timeoutTask = Task.Delay(TimeSpan.FromSeconds(configuration.Timeout), source.Token);

                                    Task returnedTask = await Task.WhenAny(downloadFileTask, timeoutTask);
                                    // The download is awaited even when the timeout finished first, so
                                    // its bytes and full time still count before the TimeoutException
                                    // ends the run.
                                    int bytesCount = (await downloadFileTask).Length;

                                    watch.Stop();
                                    // Cancelling stops the pending delay once the download has
                                    // finished.
                                    source.Cancel();

                                    totalBytes += bytesCount;
                                    totalTimeMs += watch.ElapsedMilliseconds;

                                    if (returnedTask == timeoutTask)
                                        throw new TimeoutException();
                                    else
                                        watch.Reset();
                                }
                            }
                        }
                        catch (TimeoutException)
                        {
                            break;
                        }
                        catch (Exception ex)
                        {
                            await sentryClient.CaptureAsync(new Sentry.Data.SentryEvent(ex));
                            resultInfo = new SpeedTestInfo()
                            {
                                Message = stringService.Format("sdk.errorOccurred"),
                                MeasuredSpeed = 0,
                                SpeedTo = 0
                            };
                            return resultInfo;
                        }
                    }

                    // Bytes per millisecond times 1000/1024 gives KB per second: 2,097,152 bytes
                    // in 4000 ms give 512. With zero iterations this is 0/0, which is NaN, and the
                    // lowest tier is then chosen.
                    averageKbytesPerSec = (double)totalBytes / totalTimeMs * (1000.0 / 1024.0);

                    var speedSteps = configuration.SpeedSteps.OrderBy(s => s.SpeedTo);
                    // Picks the lowest tier whose SpeedTo reaches the measured speed, or the
                    // highest tier when none does: with tiers 500, 1000 and 2000, a speed of 512
                    // maps to 1000 and 3000 maps to 2000.
                    var step = speedSteps.SkipWhile(s => s.SpeedTo < averageKbytesPerSec).FirstOrDefault() ?? speedSteps.LastOrDefault();
                    resultInfo = new SpeedTestInfo()
                    {
                        Message = step.Message,
                        SpeedTo = step.SpeedTo,
                        MeasuredSpeed = averageKbytesPerSec
                    };
                }
            }
            return resultInfo;
        }
    }
}
