// Stand-in for the app's sign-in server (stubs/Server): an OpenID Connect authorization code
// flow for the app's one client. /connect/authorize shows a plain login form and sends the code
// to the redirect URI; /connect/token trades it for tokens (opaque access tokens, an unsigned
// id_token); /connect/userinfo, /connect/endsession and /connect/revocation do what their names
// say; /.well-known/openid-configuration describes them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;

namespace Melvovan.Server
{
    /// <summary>
    /// Handlers read their parameters from the query or posted form and lean on ServerState for the
    /// client record, the users, the codes and the tokens. The login form carries every non-empty
    /// authorize parameter back as a hidden field, so Login checks the request again before it
    /// takes the user name and password and redirects with a five-minute, single-use code. Token
    /// checks the client, takes the code, verifies any PKCE verifier and builds the id_token only
    /// when the code's scope holds openid; userinfo and revocation then look the issued access
    /// token up in the same state.
    /// </summary>
    public static class SignInEndpoints
    {
        private static readonly string[] authorizeParameters = { "client_id", "redirect_uri", "response_type", "scope", "state", "nonce", "code_challenge", "code_challenge_method", "response_mode" };

        public static void Map(WebApplication app)
        {
            app.MapGet("/.well-known/openid-configuration", Discovery);
            app.MapGet("/.well-known/openid-configuration/jwks", () => Results.Content("{\"keys\":[]}", "application/json"));
            app.MapGet("/connect/authorize", ShowLogin);
            app.MapPost("/connect/authorize", Login);
            app.MapPost("/connect/token", Token);
            app.MapMethods("/connect/userinfo", new[] { "GET", "POST" }, UserInfo);
            app.MapGet("/connect/endsession", EndSession);
            app.MapPost("/connect/revocation", Revocation);
        }

        #region Discovery

        private static IResult Discovery(HttpRequest request)
        {
            var issuer = Issuer(request);
            return Results.Content(JsonConvert.SerializeObject(new Dictionary<string, object>()
            {
                { "issuer", issuer },
                { "authorization_endpoint", issuer + "/connect/authorize" },
                { "token_endpoint", issuer + "/connect/token" },
                { "userinfo_endpoint", issuer + "/connect/userinfo" },
                { "end_session_endpoint", issuer + "/connect/endsession" },
                { "revocation_endpoint", issuer + "/connect/revocation" },
                { "jwks_uri", issuer + "/.well-known/openid-configuration/jwks" },
                { "scopes_supported", new[] { "openid", "profile", "Melvovan.WebAPI" } },
                { "claims_supported", new[] { "sub", "name", "preferred_username", "employee_number", "is_hijri_calendar", "default_date_format" } },
                { "response_types_supported", new[] { "code" } },
                { "response_modes_supported", new[] { "query" } },
                { "grant_types_supported", new[] { "authorization_code" } },
                { "subject_types_supported", new[] { "public" } },
                { "id_token_signing_alg_values_supported", new[] { "none" } },
                { "code_challenge_methods_supported", new[] { "plain", "S256" } },
                { "token_endpoint_auth_methods_supported", new[] { "client_secret_basic", "client_secret_post" } }
            }), "application/json");
        }

        private static string Issuer(HttpRequest request)
        {
            return request.Scheme + "://" + request.Host.Value;
        }

        #endregion

        #region Authorize

        private static IResult ShowLogin(HttpRequest request, ServerState state)
        {
            var parameters = authorizeParameters.ToDictionary(p => p, p => request.Query[p].ToString());
            var problem = CheckAuthorizeRequest(state, parameters);
            return problem != null ? ErrorPage(problem) : LoginPage(request, parameters, "", "");
        }

        private static async Task<IResult> Login(HttpRequest request, ServerState state)
        {
            if (!request.HasFormContentType)
                return ErrorPage("The sign-in form was not posted.");
            var form = await request.ReadFormAsync();
            var parameters = authorizeParameters.ToDictionary(p => p, p => form[p].ToString());
            var problem = CheckAuthorizeRequest(state, parameters);
            if (problem != null)
                return ErrorPage(problem);

            var userName = form["username"].ToString();
            var employee = state.FindUser(userName, form["password"].ToString());
            if (employee == null)
                return LoginPage(request, parameters, userName, "Invalid user name or password");

            var code = state.CreateCode(parameters["client_id"], parameters["redirect_uri"], parameters["scope"], parameters["nonce"], parameters["code_challenge"], parameters["code_challenge_method"], employee);
            var redirect = parameters["redirect_uri"];
            redirect += (redirect.Contains("?") ? "&" : "?") + "code=" + Uri.EscapeDataString(code);
            if (!string.IsNullOrEmpty(parameters["state"]))
                redirect += "&state=" + Uri.EscapeDataString(parameters["state"]);
            return Results.Redirect(redirect);
        }

        /// <summary>
        /// Null when the request may go on; an unknown client or redirect URI never gets a
        /// redirect, only an error page.
        /// </summary>
        private static string CheckAuthorizeRequest(ServerState state, Dictionary<string, string> parameters)
        {
            var client = state.Data.Client;
            if (parameters["client_id"] != client.ClientId)
                return "Unknown client.";
            if (!client.RedirectUris.Any(u => string.Equals(u, parameters["redirect_uri"], StringComparison.OrdinalIgnoreCase)))
                return "The redirect URI is not registered for this client.";
            if (parameters["response_type"] != "code")
                return "Only the authorization code flow (response_type=code) is supported.";
            if (!string.IsNullOrEmpty(parameters["code_challenge"]) && parameters["code_challenge_method"] != "" && parameters["code_challenge_method"] != "S256" && parameters["code_challenge_method"] != "plain")
                return "Unsupported code challenge method.";
            return null;
        }

        private static IResult LoginPage(HttpRequest request, Dictionary<string, string> parameters, string userName, string error)
        {
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"><title>Sign in</title></head>\n<body>\n<h1>Sign in</h1>\n");
            if (!string.IsNullOrEmpty(error))
                html.Append("<p class=\"error\">").Append(WebUtility.HtmlEncode(error)).Append("</p>\n");
            html.Append("<form method=\"post\" action=\"").Append(WebUtility.HtmlEncode(Issuer(request) + "/connect/authorize")).Append("\">\n");
            foreach (var parameter in parameters.Where(p => !string.IsNullOrEmpty(p.Value)))
                html.Append("<input type=\"hidden\" name=\"").Append(parameter.Key).Append("\" value=\"").Append(WebUtility.HtmlEncode(parameter.Value)).Append("\">\n");
            html.Append("<label>User name <input type=\"text\" name=\"username\" value=\"").Append(WebUtility.HtmlEncode(userName)).Append("\"></label>\n");
            html.Append("<label>Password <input type=\"password\" name=\"password\" value=\"\"></label>\n");
            html.Append("<button type=\"submit\">Sign in</button>\n</form>\n</body>\n</html>\n");
            return Results.Content(html.ToString(), "text/html", Encoding.UTF8);
        }

        private static IResult ErrorPage(string message)
        {
            var html = "<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"><title>Sign-in error</title></head>\n<body>\n<h1>Sign-in error</h1>\n<p class=\"error\">" + WebUtility.HtmlEncode(message) + "</p>\n</body>\n</html>\n";
            return Results.Content(html, "text/html", Encoding.UTF8, 400);
        }

        #endregion

        #region Token

        private static async Task<IResult> Token(HttpRequest request, ServerState state)
        {
            if (!request.HasFormContentType)
                return OAuthError(400, "invalid_request");
            var form = await request.ReadFormAsync();
            if (!IsClient(state, request, form))
                return OAuthError(401, "invalid_client");
            if (form["grant_type"] != "authorization_code")
                return OAuthError(400, "unsupported_grant_type");

            var code = state.TakeCode(form["code"].ToString());
            if (code == null || code.ClientId != state.Data.Client.ClientId || code.RedirectUri != form["redirect_uri"].ToString())
                return OAuthError(400, "invalid_grant");
            if (!string.IsNullOrEmpty(code.CodeChallenge))
            {
                var verifier = form["code_verifier"].ToString();
                var expected = code.CodeChallengeMethod == "S256" ? Base64Url(SHA256.HashData(Encoding.ASCII.GetBytes(verifier))) : verifier;
                if (string.IsNullOrEmpty(verifier) || expected != code.CodeChallenge)
                    return OAuthError(400, "invalid_grant");
            }

            var employee = state.FindEmployee(code.EmployeeNumber);
            var now = state.Clock();
            var scopes = code.Scope.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string idToken = null;
            if (scopes.Contains("openid"))
            {
                // An unsigned JWT ("alg": "none"): header.payload. with an empty signature.
                var payload = new Dictionary<string, object>()
                {
                    { "iss", Issuer(request) },
                    { "sub", employee.Number },
                    { "aud", code.ClientId },
                    { "iat", ToUnixTime(now) },
                    { "nbf", ToUnixTime(now) },
                    { "exp", ToUnixTime(now.AddSeconds(state.Data.TokenLifetimeSeconds)) },
                    { "auth_time", ToUnixTime(now) },
                    { "name", employee.Profile.FullNameEN },
                    { "preferred_username", employee.UserName }
                };
                if (!string.IsNullOrEmpty(code.Nonce))
                    payload.Add("nonce", code.Nonce);
                idToken = Base64Url(Encoding.UTF8.GetBytes("{\"alg\":\"none\",\"typ\":\"JWT\"}")) + "." + Base64Url(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(payload))) + ".";
            }

            var token = state.IssueToken(code, idToken);
            var response = new Dictionary<string, object>()
            {
                { "access_token", token.AccessToken },
                { "token_type", "Bearer" },
                { "expires_in", state.Data.TokenLifetimeSeconds },
                { "scope", code.Scope }
            };
            if (idToken != null)
                response.Add("id_token", idToken);
            request.HttpContext.Response.Headers.CacheControl = "no-store";
            return Results.Content(JsonConvert.SerializeObject(response), "application/json");
        }

        /// <summary>
        /// The client may authenticate with a Basic header (id and secret form-encoded, as RFC
        /// 6749 says) or with client_id and client_secret in the form.
        /// </summary>
        private static bool IsClient(ServerState state, HttpRequest request, IFormCollection form)
        {
            string clientId = form["client_id"];
            string clientSecret = form["client_secret"];
            var authorization = request.Headers.Authorization.ToString();
            if (authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    var credentials = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim()));
                    var colon = credentials.IndexOf(':');
                    clientId = WebUtility.UrlDecode(credentials.Substring(0, Math.Max(colon, 0)));
                    clientSecret = WebUtility.UrlDecode(colon >= 0 ? credentials.Substring(colon + 1) : "");
                }
                catch (FormatException)
                {
                    return false;
                }
            }
            return clientId == state.Data.Client.ClientId && clientSecret == state.Data.Client.ClientSecret;
        }

        private static IResult OAuthError(int statusCode, string error)
        {
            return Results.Content(JsonConvert.SerializeObject(new { error = error }), "application/json", Encoding.UTF8, statusCode);
        }

        private static long ToUnixTime(DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeSeconds();
        }

        private static string Base64Url(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        #endregion

        #region User info, sign-out, revocation

        private static IResult UserInfo(HttpRequest request, ServerState state)
        {
            var employee = state.Authenticate(Http.BearerToken(request.Headers.Authorization.ToString()));
            if (employee == null)
            {
                request.HttpContext.Response.Headers.WWWAuthenticate = "Bearer error=\"invalid_token\"";
                return Http.Error(401, "The access token is unknown or expired.");
            }

            return Results.Content(JsonConvert.SerializeObject(new Dictionary<string, object>()
            {
                { "sub", employee.Number },
                { "preferred_username", employee.UserName },
                { "name", employee.Profile.FullNameEN },
                { "employee_number", employee.Number },
                { "is_hijri_calendar", employee.IsHijriCalendar },
                { "default_date_format", employee.DefaultDateFormat }
            }), "application/json");
        }

        private static IResult EndSession(HttpRequest request, ServerState state)
        {
            var redirect = request.Query["post_logout_redirect_uri"].ToString();
            if (!state.Data.Client.PostLogoutRedirectUris.Any(u => string.Equals(u, redirect, StringComparison.OrdinalIgnoreCase)))
                return Results.Content("<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"><title>Signed out</title></head>\n<body>\n<p>You are signed out.</p>\n</body>\n</html>\n", "text/html", Encoding.UTF8);

            var stateValue = request.Query["state"].ToString();
            if (!string.IsNullOrEmpty(stateValue))
                redirect += (redirect.Contains("?") ? "&" : "?") + "state=" + Uri.EscapeDataString(stateValue);
            return Results.Redirect(redirect);
        }

        private static async Task<IResult> Revocation(HttpRequest request, ServerState state)
        {
            if (!request.HasFormContentType)
                return OAuthError(400, "invalid_request");
            var form = await request.ReadFormAsync();
            if (!IsClient(state, request, form))
                return OAuthError(401, "invalid_client");
            state.Revoke(form["token"].ToString());
            return Results.Ok();
        }

        #endregion
    }
}
