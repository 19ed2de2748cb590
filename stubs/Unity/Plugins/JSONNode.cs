// Stand-in for the SimpleJSON plug-in: the files name its namespace and use none of it.
namespace SimpleJSON
{
    public class JSONNode
    {
    }
}
