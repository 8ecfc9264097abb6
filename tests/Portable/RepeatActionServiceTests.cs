/*
 * The retry of the portable SDK part, as the IP check uses it: a request that fails is sent again until it succeeds.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Xunit;

namespace Jaldavel.Tests.Portable
{
    public class RepeatActionServiceTests
    {
        [Fact]
        public async Task FailedRequestIsSentAgainUntilItSucceeds()
        {
            var repeat = PortableContainer.Build("en").Resolve<IRepeatActionService>();
            var sent = 0;

            var response = await repeat.RepeatHttpRequestAsync(
                () => Task.FromResult(new HttpResponseMessage(++sent < 2 ? HttpStatusCode.ServiceUnavailable : HttpStatusCode.OK)),
                TimeSpan.FromMilliseconds(10), 3);

            Assert.True(response.IsSuccessStatusCode);
            Assert.Equal(2, sent);
        }
    }
}
