// Stands in for BestHTTP's HTTPResponse: the status, reason and body of an answered request.
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        public HTTPResponse(int statusCode, string message, byte[] data)
        {
            StatusCode = statusCode;
            Message = message;
            Data = data;
        }

        public int StatusCode { get; private set; }

        public string Message { get; private set; }

        public byte[] Data { get; private set; }

        /// <summary>A 2xx status.</summary>
        public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300; } }

        /// <summary>Nothing is cached: every answer comes from the server.</summary>
        public bool IsFromCache { get { return false; } }

        public string DataAsText { get { return Data == null ? null : Encoding.UTF8.GetString(Data); } }
    }
}
