// Stand-in for BestHTTP's OnRequestFinishedDelegate (the callback a request calls when done).
namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}
