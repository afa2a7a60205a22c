// Stands in for the Facebook SDK's result types (IResult and the kinds of result each call gives)
// and the FacebookDelegate<T> they are handed to.
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public enum HttpMethod
    {
        GET,
        POST,
    }

    public interface IResult
    {
        /// <summary>Null when the call succeeded.</summary>
        string Error { get; }

        /// <summary>The answer as JSON text.</summary>
        string RawResult { get; }

        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IAppLinkResult : IResult { }
    public interface IAccessTokenRefreshResult : IResult { }
    public interface IPayResult : IResult { }

    class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult, IAppLinkResult, IAccessTokenRefreshResult, IPayResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
    }
}
