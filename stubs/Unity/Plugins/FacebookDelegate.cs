// Stand-in for the Facebook.Unity plug-in: the callback of a request.
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
