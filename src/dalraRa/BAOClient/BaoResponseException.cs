using System;

namespace dalraRa.BAOClient
{
    /// <summary>
    /// An error reply of an online service: its message, its error code (the service's code, or
    /// the HTTP status) and the whole reply text, with the request that got it.
    /// </summary>
    public class BaoResponseException : Exception
    {
        public BaoResponseException(string message, int code, string responseString, string endPointUrl, string postData, Exception innerException = null)
            : base(message, innerException)
        {
            Code = code;
            ResponseString = responseString;
            EndPointUrl = endPointUrl;
            PostData = postData;
        }

        public int Code { get; private set; }

        public string ResponseString { get; private set; }

        public string EndPointUrl { get; private set; }

        public string PostData { get; private set; }
    }
}
