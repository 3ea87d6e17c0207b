/*
 * An exception carrying an HTTP status, a numeric error code, optional extra messages and
 * developer detail alongside the base message; BaseHttpService builds one for each failure it
 * maps.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Collections.Generic;

namespace Melvovan.Shared
{
    public class MelvovanApiException :Exception
    {
        public MelvovanApiException(HttpStatusCode statusCode, int errorCode, string errorMessage, List<string> additionalErrorMessages = null, string developerMessage = "") : base(errorMessage)
        {
            this.StatusCode = statusCode;
            this.ErrorCode = errorCode;
            this.AdditionalErrorMessages = additionalErrorMessages;
            this.DeveloperMessage = developerMessage;
        }
        public HttpStatusCode StatusCode { get; set; }
        public int ErrorCode { get; set; }
        public List<string> AdditionalErrorMessages { get; set; }
        public string DeveloperMessage { get; set; }

        /// <summary>
        /// Returns a Json.NET serialization instead of the usual exception text, so logging
        /// ToString yields JSON.
        /// </summary>
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
