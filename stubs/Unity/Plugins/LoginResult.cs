// Stand-in for the Facebook.Unity plug-in: a login that succeeded.
namespace Facebook.Unity
{
    internal class LoginResult : ILoginResult
    {
        public LoginResult(AccessToken accessToken)
        {
            AccessToken = accessToken;
        }

        public AccessToken AccessToken { get; }
    }
}
