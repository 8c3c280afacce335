// Stand-in for the Facebook SDK result types: one result class carries the raw JSON, its parsed form and the error or cancel flag.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    /// <summary>
    /// Unlike the Facebook SDK's ILoginResult, this one adds nothing to IResult, so it has no
    /// AccessToken property.
    /// </summary>
    public interface ILoginResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    internal class FacebookResult : ILoginResult, IShareResult, IGraphResult, IAppRequestResult
    {
        private FacebookResult(string rawResult, string error, bool cancelled)
        {
            RawResult = rawResult;
            Error = error;
            Cancelled = cancelled;
            ResultDictionary = FacebookData.ParseObject(rawResult);
        }

        public string Error { get; }
        public IDictionary<string, object> ResultDictionary { get; }
        public string RawResult { get; }
        public bool Cancelled { get; }

        public static FacebookResult Success(string rawResult)
        {
            return new FacebookResult(rawResult, null, false);
        }

        public static FacebookResult Cancel()
        {
            return new FacebookResult("{\"cancelled\":true}", null, true);
        }

        public static FacebookResult Failure(string error)
        {
            string raw = FacebookData.ToJson(new Dictionary<string, object> { ["error"] = error });
            return new FacebookResult(raw, error, false);
        }
    }
}
