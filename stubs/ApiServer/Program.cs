// Stand-in for the game's web service: console entry point that runs ApiServer until killed.
public class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
        string dataPath = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data.json");
        var server = new ApiServer(port, dataPath);
        server.Start();
        Console.WriteLine($"ApiServer listening on http://127.0.0.1:{port}/api/");
        Thread.Sleep(Timeout.Infinite);
    }
}
