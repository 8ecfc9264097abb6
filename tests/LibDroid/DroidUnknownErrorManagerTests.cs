using System;
using System.Threading.Tasks;
using Autofac;
using Dordenor.Common;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Lib.Droid.AppStart;
using Jaldavel.Tests.Portable;
using Xunit;

namespace Jaldavel.Tests.LibDroid
{
    public class DroidUnknownErrorManagerTests
    {
        private static IContainer Build() => PortableContainer.Build("en", b => b.RegisterModule(new DordenorSdkLibDroidModule()));

        [Theory]
        [InlineData(typeof(Java.Net.UnknownHostException), RequestStatusCode.ConnectionError)]
        [InlineData(typeof(Java.Net.SocketException), RequestStatusCode.NetworkError)]
        [InlineData(typeof(Java.Net.SocketTimeoutException), RequestStatusCode.TimeoutError)]
        public async Task NetworkExceptionBecomesItsStatusWithoutMessage(Type exceptionType, RequestStatusCode expected)
        {
            using (var container = Build())
            {
                var response = new ApiResponseWrapper<ServiceResponse> { StatusErrorMessage = "previous" };

                await container.Resolve<IUnknownErrorManager>().HandleAsync((Exception)Activator.CreateInstance(exceptionType), response);

                Assert.Equal(expected, response.StatusCode);
                Assert.Null(response.StatusErrorMessage);
            }
        }

        [Fact]
        public async Task OtherExceptionIsUnexpectedWithMessage()
        {
            using (var container = Build())
            {
                container.Resolve<IStringsService>().RegisterStrings("sdk", typeof(DroidUnknownErrorManagerTests).Assembly, "en", "Portable.Strings");
                var response = new ApiResponseWrapper<ServiceResponse>();

                await container.Resolve<IUnknownErrorManager>().HandleAsync(new Java.IO.EOFException(), response);

                Assert.Equal(RequestStatusCode.UnexpectedException, response.StatusCode);
                Assert.False(string.IsNullOrEmpty(response.StatusErrorMessage));
            }
        }
    }
}
