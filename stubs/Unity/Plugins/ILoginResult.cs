// Stand-in for the Facebook.Unity plug-in: the answer to a login.
namespace Facebook.Unity
{
    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }
}
