/*
 * Carries an HTTP status code, a numeric error code and optional extra and developer messages
 * alongside the normal exception message, and renders itself as JSON.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using Melvovan.Shared.Extensions;

namespace Melvovan.Models.Common
{
    public class MelvovanApiException : Exception
    {
        /// <summary>
        /// The error message becomes the base Message; omitted extra messages stay null and the
        /// developer message defaults to empty.
        /// </summary>
        public MelvovanApiException(HttpStatusCode statusCode, int errorCode, string errorMessage,
            List<string> additionalErrorMessages = null, string developerMessage = "") : base(errorMessage)
        {
            StatusCode = statusCode;
            ErrorCode = errorCode;
            AdditionalErrorMessages = additionalErrorMessages;
            DeveloperMessage = developerMessage;
        }

        public HttpStatusCode StatusCode { get; set; }
        public int ErrorCode { get; set; }
        public List<string> AdditionalErrorMessages { get; set; }
        public string DeveloperMessage { get; set; }

        public override string ToString()
        {
            // Returns a JSON rendering instead of the default type-message-stack-trace text.
            return JsonConvert.SerializeObject(this);
        }
    }
}
