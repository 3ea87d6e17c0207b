/*
 * Asks the service at the given URL for client API info; appVersion travels as a request header,
 * because the third argument of SendRequest is the header dictionary rather than the query
 * dictionary.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;

using Melvovan.Shared.Models;

namespace Melvovan.Shared.Services
{
    public static class ClientDataService
    {
        public static async Task<ClientAPIInfo> CheckServiceAsync(string Url, string appVersion)
        {
            var parameters = new Dictionary<string, string>();
            parameters.Add("appVersion", appVersion);
            return await CoreHttpService.SendRequest<ClientAPIInfo>(Url, HttpMethod.Get, parameters);
        }
    }
}
