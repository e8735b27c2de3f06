// Stand-in for BestHTTP's HTTPResponse: the status and body of a server's answer.
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        private readonly int statusCode;
        private readonly byte[] data;

        internal HTTPResponse(int statusCode, byte[] data)
        {
            this.statusCode = statusCode;
            this.data = data ?? new byte[0];
        }

        public int StatusCode
        {
            get { return statusCode; }
        }

        public byte[] Data
        {
            get { return data; }
        }

        public string DataAsText
        {
            get { return Encoding.UTF8.GetString(data); }
        }
    }
}
