// Stand-in for the Facebook.Unity plug-in: the answer to a request.
namespace Facebook.Unity
{
    public interface IResult
    {
    }
}
