/*
 * Runs the identity service against a local HTTP listener that answers the token and user info
 * paths and records every path it is asked for. The first test builds an authorization URL and
 * feeds back a callback carrying its state. It then checks that the token form carries a verifier
 * whose SHA-256 digest, in base64url form, matches the challenge in the URL. The other tests check
 * that a callback with an error or without a code fails before any request is made, and that a
 * token the listener does not know gets a 401. The recorded paths are how each test shows whether
 * a request was made.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Melvovan.AndroidClient;
using Melvovan.AndroidClient.Identity;
using Melvovan.Shared;
using Melvovan.Tests.Libraries;
using Xunit;

namespace Melvovan.Tests.Rules
{
    /// <summary>
    /// The sign-in: the authorization request the web view loads, the callback it hands back, and
    /// the user info check that decides whether a saved sign-in still holds.
    /// </summary>
    public class IdentityServiceTests
    {
        /// <summary>
        /// A sign-in server that issues the token "issued-token" for any code and gives sara's
        /// user info for that token only; every request path is recorded, token requests with
        /// their form.
        /// </summary>
        private static LocalListener StartSignInServer(ConcurrentQueue<string> paths, ConcurrentDictionary<string, NameValueCollection> tokenForms)
        {
            // The handler runs for each request. Anything other than the token path, or user info
            // with exactly the issued bearer header, gets a 401 with an invalid_token challenge.
            return new LocalListener(context =>
            {
                string path = context.Request.Url.AbsolutePath;
                paths.Enqueue(path);
                if (path == "/connect/token")
                {
                    // The form body is parsed into name-value pairs and stored under its path, so
                    // the test can read back exactly what the client sent.
                    tokenForms[path] = HttpUtility.ParseQueryString(LocalListener.ReadBody(context));
                    return LocalListener.RespondAsync(context, 200, "{\"access_token\":\"issued-token\",\"id_token\":\"issued-id-token\",\"token_type\":\"Bearer\",\"expires_in\":3600}");
                }
                if (path == "/connect/userinfo" && context.Request.Headers["Authorization"] == "Bearer issued-token")
                {
                    return LocalListener.RespondAsync(context, 200, "{\"sub\":\"1003\",\"preferred_username\":\"sara\",\"name\":\"Sara Al-Otaibi\",\"employee_number\":\"1003\",\"is_hijri_calendar\":\"false\",\"default_date_format\":\"dd/MM/yyyy\"}");
                }
                context.Response.Headers["WWW-Authenticate"] = "Bearer error=\"invalid_token\"";
                return LocalListener.RespondAsync(context, 401, "");
            });
        }

        [Fact]
        public async Task AuthorizationRequest_AsksForACodeThatOnlyThisInstanceCanTrade()
        {
            var paths = new ConcurrentQueue<string>();
            var tokenForms = new ConcurrentDictionary<string, NameValueCollection>();
            using (var listener = StartSignInServer(paths, tokenForms))
            {
                // The origin must end with a slash, because the assertion below appends
                // connect/authorize to it directly.
                var identityService = new IdentityService(listener.Origin);

                var request = new Uri(identityService.CreateAuthorizationRequest());
                var query = HttpUtility.ParseQueryString(request.Query);
                Assert.Equal(listener.Origin + "connect/authorize", request.GetLeftPart(UriPartial.Path));
                Assert.Equal(ReservedConfigurations.ClientID, query["client_id"]);
                Assert.Equal("code", query["response_type"]);
                Assert.Equal("openid profile " + ReservedConfigurations.APIScope, query["scope"]);
                Assert.Equal(ReservedConfigurations.LoginCallbackUrl, query["redirect_uri"]);
                Assert.Equal("S256", query["code_challenge_method"]);
                // The state has to be present because the callback below echoes it back, escaped.
                Assert.False(string.IsNullOrEmpty(query["state"]));

                // The callback is the configured redirect URL with a code and this request's own
                // state in its query.
                User user = await identityService.RequestTokenAndUserInfo(ReservedConfigurations.LoginCallbackUrl + "?code=the-code&state=" + Uri.EscapeDataString(query["state"]));

                // The code is traded with the verifier behind the request's challenge.
                var form = tokenForms["/connect/token"];
                Assert.Equal("authorization_code", form["grant_type"]);
                Assert.Equal("the-code", form["code"]);
                Assert.Equal(ReservedConfigurations.LoginCallbackUrl, form["redirect_uri"]);
                Assert.Equal(ReservedConfigurations.ClientID, form["client_id"]);
                Assert.Equal(ReservedConfigurations.ClientSecret, form["client_secret"]);
                // Recomputes the S256 challenge from the verifier that was sent. It takes the
                // SHA-256 of the verifier's ASCII bytes, writes it in base64, trims the padding
                // and replaces + and / with - and _. A match with the query's challenge shows the
                // verifier belongs to this request.
                string challenge = Convert.ToBase64String(SHA256.HashData(Encoding.ASCII.GetBytes(form["code_verifier"]))).TrimEnd('=').Replace('+', '-').Replace('/', '_');
                Assert.Equal(query["code_challenge"], challenge);

                // The user fields come from the user info JSON. is_hijri_calendar arrives as the
                // string false and is expected to become a bool.
                Assert.Equal("1003", user.EmployeeNumber);
                Assert.Equal("sara", user.UserName);
                Assert.False(user.IsHijriCalendar);
                Assert.Equal("dd/MM/yyyy", user.DefaultDateFormat);
                Assert.Equal("issued-token", user.Token.AccessToken);
                Assert.Equal("issued-id-token", user.Token.IdToken);
            }
        }

        /// <summary>
        /// Both rows end with state=, and the test appends the request's real state. So the refusal
        /// comes from the error or the missing code, not from a wrong state.
        /// </summary>
        [Theory]
        [InlineData("?error=access_denied&error_description=The%20user%20cancelled&state=")]
        [InlineData("?state=")]
        public async Task Callback_WithAnErrorOrWithoutACode_IsRefusedBeforeAnyTokenRequest(string callbackQuery)
        {
            var paths = new ConcurrentQueue<string>();
            using (var listener = StartSignInServer(paths, new ConcurrentDictionary<string, NameValueCollection>()))
            {
                var identityService = new IdentityService(listener.Origin);
                string state = HttpUtility.ParseQueryString(new Uri(identityService.CreateAuthorizationRequest()).Query)["state"];

                var error = await Assert.ThrowsAsync<MelvovanApiException>(() =>
                    identityService.RequestTokenAndUserInfo(ReservedConfigurations.LoginCallbackUrl + callbackQuery + Uri.EscapeDataString(state)));

                // The refusal is expected as a BadRequest error. The empty path queue shows that
                // no token or user info call was made.
                Assert.Equal(HttpStatusCode.BadRequest, error.StatusCode);
                Assert.Empty(paths);
            }
        }

        [Fact]
        public async Task GetUserInfo_WithATokenTheServerDoesNotTake_Throws401()
        {
            var paths = new ConcurrentQueue<string>();
            using (var listener = StartSignInServer(paths, new ConcurrentDictionary<string, NameValueCollection>()))
            {
                var identityService = new IdentityService(listener.Origin);

                // This token is not the issued one, so the listener's fallback answers 401. The
                // error is expected to carry that status, and exactly one user info request is
                // expected to be recorded.
                var error = await Assert.ThrowsAsync<MelvovanApiException>(() => identityService.GetUserInfo("token-of-an-earlier-server"));

                Assert.Equal(HttpStatusCode.Unauthorized, error.StatusCode);
                Assert.Equal(new[] { "/connect/userinfo" }, paths);
            }
        }
    }
}
