using System.Net;
using System.Threading.Tasks;
using Melvovan.Shared;
using Xunit;

namespace Melvovan.Tests.Libraries
{
    /// <summary>
    /// The licence check refuses an answer whose signature does not verify.
    /// </summary>
    public class LicenseServiceTests
    {
        private const string SummaryJson = "{\"ClientNameEn\":\"Melvovan Co\",\"ClientNameAr\":\"ملفوفان\",\"Modules\":{},\"Platforms\":{},\"LicenseStatus\":\"Valid\",\"CurrentUserName\":null}";

        /// <summary>
        /// Answers the summary that the service loads at start, and each check with a refusal signed
        /// by the server's key; the answer can be altered after signing.
        /// </summary>
        private static LocalListener StartLicenseServer(HybridCrypto serverKeys, System.Func<LicenseCheckResponse, LicenseCheckResponse> alterSignedResponse)
        {
            return new LocalListener(context =>
            {
                if (context.Request.HttpMethod != "POST")
                {
                    return LocalListener.RespondAsync(context, 200, SummaryJson, "text/plain");
                }
                var request = LicenseCheckRequest.FromJson(serverKeys.UnProtectString(LocalListener.ReadBody(context)));
                var response = new LicenseCheckResponse
                {
                    Module = request.Module,
                    Platform = request.Platform,
                    UserName = request.UserName,
                    ErrorMessage = "No licence seat is left"
                };
                response.Signature = serverKeys.Sign(response.ToJson());
                return LocalListener.RespondAsync(context, 200, alterSignedResponse(response).ToJson(), "text/plain");
            });
        }

        [Fact]
        public async Task CheckLicense_RefusesAnAnswerAlteredAfterSigning()
        {
            var serverKeys = new HybridCrypto();
            // A refusal turned into a grant on the way: the signature no longer matches.
            using (var listener = StartLicenseServer(serverKeys, response =>
            {
                response.ErrorMessage = null;
                return response;
            }))
            {
                var service = new LicenseService(listener.Origin, serverKeys.ExportRSAKey(false));

                var error = await Assert.ThrowsAsync<MelvovanApiException>(() =>
                    service.CheckLicense("other.user", MelvovanModules.PerformanceManagement, PlatformType.Android));

                Assert.Equal(HttpStatusCode.Conflict, error.StatusCode);
                Assert.Equal(409, error.ErrorCode);
            }
        }
    }
}
