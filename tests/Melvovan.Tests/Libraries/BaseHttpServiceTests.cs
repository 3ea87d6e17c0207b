/*
 * Runs BaseHttpService against a LocalListener on loopback, whose handler plays the server, and
 * checks what the client sends and how each kind of answer becomes a result or a
 * MelvovanApiException. CreateService builds the settings with a fixed API code and token, and one
 * test lowers the timeout. The error theories run twice, once through SendRequestAsync and once
 * through GetStreamAsync via CallAsync, so both entry points are held to the same error mapping.
 * The mapping under test is this: an error body gives its own message and code; an empty body
 * gives the status and its reason phrase; no answer in time gives 500; a refused connection gives
 * 417.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Melvovan.Models.Common;
using Melvovan.Shared;
using Xunit;

namespace Melvovan.Tests.Libraries
{
    /// <summary>
    /// The HTTP plumbing under every API call of the app: how answers, server errors and transport
    /// failures reach the caller.
    /// </summary>
    public class BaseHttpServiceTests
    {
        private static BaseHttpService CreateService(string origin, int connectionTimeOut = 15)
        {
            // The API code and token set here are the values the first test expects to find in the
            // request headers.
            return new BaseHttpService(new HttpServiceSettings
            {
                ServiceOrigin = origin,
                APICode = "api-code-1",
                AccessToken = "token-1",
                ConnectionTimeOut = connectionTimeOut
            });
        }

        /// <summary>
        /// Calls the service the way the API facades do: SendRequestAsync for data, GetStreamAsync
        /// for files.
        /// </summary>
        private static async Task CallAsync(BaseHttpService service, string url, bool stream)
        {
            if (stream)
            {
                await service.GetStreamAsync(url, HttpMethod.Get);
            }
            else
            {
                await service.SendRequestAsync<ClientAPIInfo>(url, HttpMethod.Get);
            }
        }

        [Fact]
        public async Task SendRequestAsync_DecodesSuccessBodyAndSendsTheApiHeaders()
        {
            // The handler runs on the listener's side and keeps the request's headers and query
            // before it answers, so both are set by the time the call returns.
            NameValueCollection headers = null;
            NameValueCollection query = null;
            using (var listener = new LocalListener(context =>
            {
                headers = context.Request.Headers;
                query = context.Request.QueryString;
                return LocalListener.RespondAsync(context, 200, "{\"ClientNameEN\":\"Melvovan Co\",\"ApiVersion\":\"2.1\",\"RequiresCustomHijriDatesMapping\":true}");
            }))
            {
                var service = CreateService(listener.Origin);

                // The URL brings its own query. The service must keep appVersion and add a
                // non-empty "t" parameter.
                var info = await service.SendRequestAsync<ClientAPIInfo>(listener.Origin + "Ping?appVersion=3", HttpMethod.Get, acceptLanguage: Language.Arabic);

                Assert.Equal("Melvovan Co", info.ClientNameEN);
                Assert.Equal("2.1", info.ApiVersion);
                Assert.True(info.RequiresCustomHijriDatesMapping);
                // The token goes out as a Bearer Authorization header and the API code as an
                // apiCode header, and Language.Arabic becomes Accept-Language ar-SA.
                Assert.Equal("Bearer token-1", headers["Authorization"]);
                Assert.Equal("api-code-1", headers["apiCode"]);
                Assert.Equal("ar-SA", headers["Accept-Language"]);
                Assert.Equal("3", query["appVersion"]);
                Assert.False(string.IsNullOrEmpty(query["t"]));
            }
        }

        [Fact]
        public async Task GetStreamAsync_GivesTheFileWithItsNameAndType()
        {
            using (var listener = new LocalListener(context =>
            {
                // The file name must come from Content-Disposition and the type from the
                // response's content type.
                context.Response.AddHeader("Content-Disposition", "attachment; filename=payslip.pdf");
                return LocalListener.RespondAsync(context, 200, "%PDF-1.4", "application/pdf");
            }))
            {
                var service = CreateService(listener.Origin);

                var file = await service.GetStreamAsync(listener.Origin + "Employee/1001/Avatar", HttpMethod.Get);

                Assert.Equal("payslip.pdf", file.FileName);
                Assert.Equal("application/pdf", file.ContentType);
                using (var reader = new StreamReader(file.FileStream))
                {
                    Assert.Equal("%PDF-1.4", reader.ReadToEnd());
                }
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task ErrorBody_SurfacesTheServerMessageAndCode(bool stream)
        {
            using (var listener = new LocalListener(context =>
                LocalListener.RespondAsync(context, 400, "{\"StatusCode\":400,\"ErrorCode\":4001,\"ErrorMessage\":\"The leave balance is not enough\"}")))
            {
                var service = CreateService(listener.Origin);

                var error = await Assert.ThrowsAsync<MelvovanApiException>(() => CallAsync(service, listener.Origin + "Employee/1001", stream));

                Assert.Equal("The leave balance is not enough", error.Message);
                Assert.Equal(4001, error.ErrorCode);
                Assert.Equal(HttpStatusCode.BadRequest, error.StatusCode);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task EmptyErrorBody_GivesTheStatusCodeAndReasonPhrase(bool stream)
        {
            // With an empty body, RespondAsync sets no content type, so there is nothing for the
            // service to decode.
            using (var listener = new LocalListener(context => LocalListener.RespondAsync(context, 404, "")))
            {
                var service = CreateService(listener.Origin);

                var error = await Assert.ThrowsAsync<MelvovanApiException>(() => CallAsync(service, listener.Origin + "Employee/1001", stream));

                Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
                Assert.Equal(404, error.ErrorCode);
                // With no error body, the status code 404 is used as ErrorCode and its reason
                // phrase as the message.
                Assert.Equal("Not Found", error.Message);
            }
        }

        [Fact]
        public async Task ServerThatNeverAnswers_TimesOutAsInternalServerError()
        {
            // The handler waits on release, so the server gives no answer until the test already
            // has its error; after that the handler aborts the response.
            var release = new TaskCompletionSource<bool>();
            using (var listener = new LocalListener(async context =>
            {
                await release.Task;
                context.Response.Abort();
            }))
            {
                // The timeout is lowered from the default 15 to 1, so the client gives up while
                // the handler is still waiting.
                var service = CreateService(listener.Origin, connectionTimeOut: 1);

                var error = await Assert.ThrowsAsync<MelvovanApiException>(() => service.SendRequestAsync<ClientAPIInfo>(listener.Origin + "Ping", HttpMethod.Get));

                // Releasing the handler lets it finish before the listener is disposed.
                release.SetResult(true);
                Assert.Equal(HttpStatusCode.InternalServerError, error.StatusCode);
                Assert.Equal(500, error.ErrorCode);
            }
        }

        [Fact]
        public async Task RefusedConnection_IsExpectationFailed()
        {
            // GetFreePort returns a port that nothing listens on, so the connection is refused
            // rather than left unanswered.
            string origin = "http://127.0.0.1:" + LocalListener.GetFreePort() + "/";
            var service = CreateService(origin);

            var error = await Assert.ThrowsAsync<MelvovanApiException>(() => service.SendRequestAsync<ClientAPIInfo>(origin + "Ping", HttpMethod.Get));

            Assert.Equal(HttpStatusCode.ExpectationFailed, error.StatusCode);
            Assert.Equal(417, error.ErrorCode);
        }
    }
}
