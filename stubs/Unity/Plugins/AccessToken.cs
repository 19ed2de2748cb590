// Stand-in for the Facebook.Unity plug-in: the token a login gives.
namespace Facebook.Unity
{
    public class AccessToken
    {
        public AccessToken(string tokenString)
        {
            TokenString = tokenString;
        }

        public string TokenString { get; }
    }
}
