using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using IdentityModel.Client;
using Melvovan.Shared;

namespace Melvovan.AndroidClient.Identity
{
    /// <summary>
    /// OpenID Connect authorization code flow (with PKCE) against the sign-in server at the given
    /// authority. The sign-in page itself runs in the login web view; this class only builds the
    /// urls that page is loaded with and talks to the server's token, user info and revocation
    /// endpoints. One instance serves one sign-in: the state and the code verifier made by
    /// CreateAuthorizationRequest are kept here until RequestTokenAndUserInfo checks them.
    /// </summary>
    public class IdentityService
    {
        #region Constants

        private const string AuthorizeEndpointPath = "/connect/authorize";
        private const string TokenEndpointPath = "/connect/token";
        private const string UserInfoEndpointPath = "/connect/userinfo";
        private const string EndSessionEndpointPath = "/connect/endsession";
        private const string RevocationEndpointPath = "/connect/revocation";

        private const string ClaimUserName = "preferred_username";
        private const string ClaimName = "name";
        private const string ClaimEmployeeNumber = "employee_number";
        private const string ClaimIsHijriCalendar = "is_hijri_calendar";
        private const string ClaimDefaultDateFormat = "default_date_format";

        #endregion

        #region Properties

        // One client for every instance, as HttpClient is meant to be reused; its timeout is the
        // app's connection timeout in seconds.
        private static readonly HttpClient httpClient = new HttpClient()
        {
            Timeout = TimeSpan.FromSeconds(ReservedConfigurations.HttpClientTimeOut)
        };

        private readonly string authority;
        private string state;
        private string codeVerifier;

        public IdentityService(string authority)
        {
            // A trailing slash would double the slash of the endpoint paths.
            this.authority = (authority ?? "").Trim().TrimEnd('/');
        }

        /// <summary>
        /// The client asks for the user's identity and profile and for the web API.
        /// </summary>
        private static string Scope
        {
            get { return "openid profile " + ReservedConfigurations.APIScope; }
        }

        #endregion

        #region Login

        /// <summary>
        /// Builds the sign-in page url. A new state and code verifier are made on every call, so
        /// only the callback of the latest request is accepted.
        /// </summary>
        public string CreateAuthorizationRequest()
        {
            state = IdentityModel.CryptoRandom.CreateUniqueId(16);
            codeVerifier = IdentityModel.CryptoRandom.CreateUniqueId(32);

            var requestUrl = new RequestUrl(authority + AuthorizeEndpointPath);
            return requestUrl.CreateAuthorizeUrl(
                clientId: ReservedConfigurations.ClientID,
                responseType: "code",
                scope: Scope,
                redirectUri: ReservedConfigurations.LoginCallbackUrl,
                state: state,
                codeChallenge: CreateCodeChallenge(codeVerifier),
                codeChallengeMethod: "S256");
        }

        /// <summary>
        /// Reads the code from the login callback url, exchanges it for tokens and then reads the
        /// user's info with the new access token. An error reported in the callback, a missing code
        /// or a state that this instance did not make throws a MelvovanApiException.
        /// </summary>
        public async Task<User> RequestTokenAndUserInfo(string rawCallbackUrl)
        {
            AuthorizeResponse authorizeResponse;
            try
            {
                authorizeResponse = new AuthorizeResponse(rawCallbackUrl);
            }
            catch (Exception)
            {
                throw CreateCallbackException("The sign-in server called back with a malformed address.");
            }

            if (authorizeResponse.IsError)
            {
                string reason = string.IsNullOrWhiteSpace(authorizeResponse.ErrorDescription) ? authorizeResponse.Error : authorizeResponse.ErrorDescription;
                throw CreateCallbackException("The sign-in server refused the sign-in: " + reason);
            }
            if (string.IsNullOrWhiteSpace(authorizeResponse.Code))
                throw CreateCallbackException("The sign-in server called back without an authorization code.");
            // A callback that answers no request of this instance, or an older one, is refused.
            if (string.IsNullOrEmpty(state) || authorizeResponse.State != state)
                throw CreateCallbackException("The sign-in server called back with an unknown state.");

            string verifier = codeVerifier;
            // Each request may be answered once.
            state = null;
            codeVerifier = null;

            var tokenResponse = await httpClient.RequestAuthorizationCodeTokenAsync(new AuthorizationCodeTokenRequest()
            {
                Address = authority + TokenEndpointPath,
                ClientId = ReservedConfigurations.ClientID,
                ClientSecret = ReservedConfigurations.ClientSecret,
                ClientCredentialStyle = ClientCredentialStyle.PostBody,
                Code = authorizeResponse.Code,
                RedirectUri = ReservedConfigurations.LoginCallbackUrl,
                CodeVerifier = verifier
            });
            if (tokenResponse.IsError)
                throw CreateException(tokenResponse, "The sign-in server did not issue a token");

            var userInfoResponse = await RequestUserInfo(tokenResponse.AccessToken);
            var user = CreateUser(userInfoResponse);
            user.Token = new UserToken()
            {
                AccessToken = tokenResponse.AccessToken,
                IdToken = tokenResponse.IdentityToken
            };
            return user;
        }

        /// <summary>
        /// Asks the user info endpoint with the given token, only to learn whether the server still
        /// takes it: a token that expired or that the server never issued throws a
        /// MelvovanApiException with status 401.
        /// </summary>
        public async Task GetUserInfo(string accessToken)
        {
            await RequestUserInfo(accessToken);
        }

        #endregion

        #region Logout

        /// <summary>
        /// Builds the end-session url; the server sends the web view back to the logout callback.
        /// </summary>
        public string CreateLogoutRequest(string idToken)
        {
            var requestUrl = new RequestUrl(authority + EndSessionEndpointPath);
            return requestUrl.CreateEndSessionUrl(
                idTokenHint: idToken,
                postLogoutRedirectUri: ReservedConfigurations.LogoutCallbackUrl);
        }

        public async Task RevokeAccessToken(string token)
        {
            var revocationResponse = await httpClient.RevokeTokenAsync(new TokenRevocationRequest()
            {
                Address = authority + RevocationEndpointPath,
                ClientId = ReservedConfigurations.ClientID,
                ClientSecret = ReservedConfigurations.ClientSecret,
                ClientCredentialStyle = ClientCredentialStyle.PostBody,
                Token = token,
                TokenTypeHint = "access_token"
            });
            if (revocationResponse.IsError)
                throw CreateException(revocationResponse, "The sign-in server did not revoke the token");
        }

        #endregion

        #region Helpers

        private async Task<UserInfoResponse> RequestUserInfo(string accessToken)
        {
            var userInfoResponse = await httpClient.GetUserInfoAsync(new UserInfoRequest()
            {
                Address = authority + UserInfoEndpointPath,
                Token = accessToken
            });
            if (userInfoResponse.IsError)
                throw CreateException(userInfoResponse, "The sign-in server did not give the user info");
            return userInfoResponse;
        }

        /// <summary>
        /// The employee number is what every API call is made for, so a user without one cannot
        /// sign in to the app.
        /// </summary>
        private static User CreateUser(UserInfoResponse userInfoResponse)
        {
            var user = new User()
            {
                UserName = GetClaim(userInfoResponse, ClaimUserName),
                Name = GetClaim(userInfoResponse, ClaimName),
                EmployeeNumber = GetClaim(userInfoResponse, ClaimEmployeeNumber),
                DefaultDateFormat = GetClaim(userInfoResponse, ClaimDefaultDateFormat)
            };
            bool isHijriCalendar;
            user.IsHijriCalendar = bool.TryParse(GetClaim(userInfoResponse, ClaimIsHijriCalendar), out isHijriCalendar) && isHijriCalendar;

            if (string.IsNullOrWhiteSpace(user.EmployeeNumber))
                throw new MelvovanApiException(HttpStatusCode.Forbidden, (int)HttpStatusCode.Forbidden, "The signed-in user has no employee number.");
            return user;
        }

        private static string GetClaim(UserInfoResponse userInfoResponse, string claimType)
        {
            return userInfoResponse.Claims?.FirstOrDefault(c => c.Type == claimType)?.Value;
        }

        /// <summary>
        /// S256 challenge: the unpadded base64url form of the verifier's SHA-256 hash.
        /// </summary>
        private static string CreateCodeChallenge(string verifier)
        {
            using (var sha256 = SHA256.Create())
            {
                var hash = sha256.ComputeHash(Encoding.ASCII.GetBytes(verifier));
                return IdentityModel.Base64Url.Encode(hash);
            }
        }

        private static MelvovanApiException CreateCallbackException(string message)
        {
            return new MelvovanApiException(HttpStatusCode.BadRequest, (int)HttpStatusCode.BadRequest, message);
        }

        /// <summary>
        /// A request that never got an answer (no connection, timeout) rethrows its own exception,
        /// so a timeout still reaches the app's handler as a cancelled task; an answer with an
        /// error status becomes a MelvovanApiException with that status.
        /// </summary>
        private static Exception CreateException(ProtocolResponse response, string message)
        {
            if (response.ErrorType == ResponseErrorType.Exception && response.Exception != null)
                return response.Exception;

            var statusCode = response.HttpStatusCode;
            string reason = !string.IsNullOrWhiteSpace(response.Error) ? response.Error : response.HttpErrorReason;
            if (!string.IsNullOrWhiteSpace(reason))
                message += ": " + reason;
            return new MelvovanApiException(statusCode, (int)statusCode, message + ".", null, response.Raw);
        }

        #endregion
    }
}
