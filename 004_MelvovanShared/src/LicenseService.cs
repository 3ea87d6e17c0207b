/*
 * Talks to a license server over HTTP. It fetches a license summary and posts license checks, and
 * it verifies the server's signature on each check response. The constructor builds the crypto
 * helper from the public key and starts loading the licensed module list in the background, so
 * Modules stays empty until that load finishes. CheckLicense passes the request body through the
 * same helper before sending it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Melvovan.Shared
{
    public class LicenseService : BaseHttpService
    {
        public LicenseService(string licenseServerOrigin, string licensePublicKey) : base(new HttpServiceSettings { ServiceOrigin = licenseServerOrigin })
        {
            try
            {
                crypto = new HybridCrypto(licensePublicKey);
                Modules = new List<MelvovanModules>();
                // The task is neither awaited nor observed, so construction returns at once, and a
                // failure while loading leaves Modules as an empty list.
                _ = Task.Run(() => LoadLicenseModules());
            }
            catch (Exception ex)
            {
                throw new Exception($"Error while intializing license service, more info: {ex.ToString()}");
            }
        }

        public List<MelvovanModules> Modules { get; private set; }
        private readonly HybridCrypto crypto;
        private readonly string licenseKey = string.Empty;

        private async Task LoadLicenseModules()
        {
            // Skips the request when a list is already loaded.
            if (Modules == null || !Modules.Any())
            {
                var licenseSummery = await GetLicenseSummary(false);
                // Summary module keys are cast straight to MelvovanModules, so a key with no
                // matching enum member still becomes an unnamed enum value.
                Modules = licenseSummery.Modules.Select(m => (MelvovanModules)m.Key).ToList();
            }
        }

        public async Task<LicenseSummary> GetLicenseSummary(bool includeStatistics,
            string userName = null, CancellationToken cancellationToken = default)
        {
            // The query carries includeStatistics as True or False, and userName is left empty
            // when null is passed.
            var requestUri = BuildUri(Settings.ServiceOrigin, "License",
                $"includeStatistics={includeStatistics}&userName={userName}");
            var result = await SendRequestAsync<string>(requestUri, HttpMethod.Get,
                cancellationToken: cancellationToken);
            return LicenseSummary.FromJson(result);
        }
        public async Task<LicenseCheckResponse> CheckLicense(string userName,
            MelvovanModules module, PlatformType platform, CancellationToken cancellationToken = default)
        {
            var request = new LicenseCheckRequest
            {
                UserName = userName,
                Module = module,
                Platform = platform
            };
            var content = new StringContent(crypto.ProtectString(request.ToJson()));
            var requestUri = BuildUri(Settings.ServiceOrigin, "License");
            var result = await SendRequestAsync<string>(requestUri, HttpMethod.Post, null, Language.English, content, cancellationToken: cancellationToken);
            var response = LicenseCheckResponse.FromJson(result);
            // The signature is cleared before reserialising, so the JSON that is verified is the
            // response without its signature; it is put back only after verification succeeds.
            var responseSignature = response.Signature;
            response.Signature = null;
            if (crypto.VerifySignature(response.ToJson(), responseSignature))
            {
                response.Signature = responseSignature;
                return response;
            }
            else
            {
                // A response that fails verification is reported as a 409 conflict instead of
                // being returned.
                throw new MelvovanApiException(System.Net.HttpStatusCode.Conflict, 409,
                    "Could not trust the response recieved from license server at: " + Settings.ServiceOrigin);
            }
        }
    }
}
