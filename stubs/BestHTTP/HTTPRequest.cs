// Stand-in for BestHTTP's HTTPRequest, sent with System.Net.Http; the callback runs on the game
// thread through UnityEngine.Host.Enqueue.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace BestHTTP
{
    public class HTTPRequest
    {
        private static readonly HttpClient Client = CreateClient();

        private readonly Uri uri;
        private readonly HTTPMethods methodType;
        private readonly OnRequestFinishedDelegate callback;
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            this.uri = uri;
            this.methodType = methodType;
            this.callback = callback;
        }

        public Uri Uri
        {
            get { return uri; }
        }

        public byte[] RawData { get; set; }

        public void SetHeader(string name, string value)
        {
            headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public HTTPRequest Send()
        {
            int generation = UnityEngine.Host.Generation;
            Task.Run(() => SendAsync(generation));
            return this;
        }

        public override string ToString()
        {
            return methodType.ToString().ToUpperInvariant() + " " + uri;
        }

        private static HttpClient CreateClient()
        {
            HttpClient client = new HttpClient();
            client.Timeout = TimeSpan.FromSeconds(30);
            return client;
        }

        private async Task SendAsync(int generation)
        {
            HTTPResponse response = null;
            try
            {
                using (HttpRequestMessage message = BuildMessage())
                using (HttpResponseMessage answer = await Client.SendAsync(message).ConfigureAwait(false))
                {
                    byte[] body = await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    response = new HTTPResponse((int)answer.StatusCode, body);
                }
            }
            catch (Exception)
            {
                // Refused, DNS failure, timeout: BestHTTP reports these with a null response.
                response = null;
            }
            HTTPResponse finished = response;
            UnityEngine.Host.Enqueue(() =>
            {
                if (callback != null)
                {
                    callback(this, finished);
                }
            }, generation);
        }

        private HttpRequestMessage BuildMessage()
        {
            HttpRequestMessage message = new HttpRequestMessage(ToHttpMethod(methodType), uri);
            if (RawData != null)
            {
                message.Content = new ByteArrayContent(RawData);
            }
            foreach (KeyValuePair<string, string> header in headers)
            {
                bool isContentHeader = header.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase);
                if (isContentHeader)
                {
                    if (message.Content == null)
                    {
                        message.Content = new ByteArrayContent(new byte[0]);
                    }
                    message.Content.Headers.Remove(header.Key);
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                else
                {
                    message.Headers.Remove(header.Key);
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return message;
        }

        private static HttpMethod ToHttpMethod(HTTPMethods method)
        {
            switch (method)
            {
                case HTTPMethods.Head:
                    return HttpMethod.Head;
                case HTTPMethods.Post:
                    return HttpMethod.Post;
                case HTTPMethods.Put:
                    return HttpMethod.Put;
                case HTTPMethods.Delete:
                    return HttpMethod.Delete;
                case HTTPMethods.Patch:
                    return HttpMethod.Patch;
                default:
                    return HttpMethod.Get;
            }
        }
    }
}
