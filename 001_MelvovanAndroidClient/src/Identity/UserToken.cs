using System;

namespace Melvovan.AndroidClient.Identity
{
    /// <summary>
    /// Tokens returned by the sign-in server's token endpoint. The access token is sent to the API
    /// as a bearer token; the identity token is only handed back at logout.
    /// </summary>
    public class UserToken
    {
        public string AccessToken { get; set; }
        public string IdToken { get; set; }
    }
}
