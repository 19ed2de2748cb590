// Stand-in for UnityEngine.Application: the data folder and the network state are set by the host.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; set; } = Environment.CurrentDirectory;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static bool runInBackground { get; set; }

        /// <summary>No browser here: the address is printed.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }
}
