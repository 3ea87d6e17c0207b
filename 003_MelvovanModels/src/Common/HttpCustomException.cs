/*
 * Exception that carries an HTTP status code, a numeric error code and a reason phrase, with the
 * reason also used as the exception message.
 */
using System;
using System.Net;

namespace Melvovan.Models.Common
{
    [Serializable]
    public class HttpCustomException : Exception
    {
        public HttpStatusCode StatusCode { get; private set; }

        public int errorCode { get; private set; }

        public string ReasonPhrase { get; private set; }

        public HttpCustomException(HttpStatusCode statusCode, int error = 0, string reason="") : base(reason)
        {
            StatusCode = statusCode;
            // A zero error falls back to the status code's number: NotFound with error 0 gives
            // errorCode 404.
            errorCode = error==0?(int)statusCode:error;
            ReasonPhrase = reason;
        }
    }
}
