// Stand-in for the Facebook SDK access token: holds the id of the account logged in through FB.
namespace Facebook.Unity
{
    public class AccessToken
    {
        internal AccessToken(string userId)
        {
            UserId = userId;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; }
    }
}
