/*
 * Exception carrying an HTTP status code, which ExceptionHandler catches and answers with that
 * code and the message. The code is fixed at construction and exposed read-only through
 * ResponseCode.
 */
namespace uhttpsharpdemo
{
    using System;

    using uhttpsharp;

    public class HttpException : Exception
    {
        private readonly HttpResponseCode _responseCode;

        public HttpException(HttpResponseCode responseCode)
        {
            _responseCode = responseCode;
        }

        public HttpException(HttpResponseCode responseCode, string message)
            : base(message)
        {
            _responseCode = responseCode;
        }

        public HttpResponseCode ResponseCode
        {
            get
            {
                return _responseCode;
            }
        }
    }
}
