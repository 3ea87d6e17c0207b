using Melvovan.Models.Common;
using Melvovan.Shared;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Melvovan.WebAPI.Facade
{
    /// <summary>
    /// Service Library for communication with the License APIs
    /// </summary>
    public class LicenseAPI : BaseHttpService
    {
        #region Constructor

        public LicenseAPI(HttpServiceSettings settings) : base(settings) { }

        #endregion

        #region License

        /// <summary>
        /// Fetches the license information
        /// </summary>
        /// <param name="language">Defines the current language for the api results.</param>
        /// <param name="cancellationToken"></param>
        public async Task<LicenseSummary> GetLicenseSummary(bool includeStatistics, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            // The flag is formatted by bool.ToString, so it is sent as "True" or "False" with a
            // capital first letter. Unlike the other paths, this path has no leading slash.
            var requestUri = BuildUri(Settings.ServiceOrigin, $"License", $"includeStatistics={includeStatistics}");
            // The body is first read as a string and then parsed by LicenseSummary.FromJson, not
            // deserialized directly into LicenseSummary. Any change to how the summary is parsed
            // belongs in FromJson.
            var result = await SendRequestAsync<string>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
            return LicenseSummary.FromJson(result);
        }


        /// <summary>
        /// Fetches the licensed modules
        /// </summary>
        /// <param name="language">Defines the current language for the api results.</param>
        public async Task<List<MelvovanModules>> GetLicenseModules(Language language = Language.English, CancellationToken cancellationToken = default)
        {
            var requestUri = BuildUri(Settings.ServiceOrigin, "License/Modules");
            return await SendRequestAsync<List<MelvovanModules>>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }
        #endregion

    }
}
