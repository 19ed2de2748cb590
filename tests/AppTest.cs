// Test helper: each test starts a fresh scene through the player, against the stand-in web service in this process.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base for the scene tests. The constructor starts a service on its own port, points persistent
/// data at a new temporary directory and writes remote settings. Dispose stops the service and
/// destroys the player loop's objects. The assembly attribute above turns off parallel runs because
/// Application fields and the environment variable are shared by the whole process.
/// </summary>
public abstract class AppTest : IDisposable
{
    /// <summary>
    /// Field initializers run before the constructor body, so the port is known when the service is
    /// built.
    /// </summary>
    protected readonly int port = ApiServer.FreePort();
    protected readonly ApiServer server;
    protected Player player;

    protected AppTest()
    {
        server = new ApiServer(port, Path.Combine(AppContext.BaseDirectory, "data.json"));
        server.Start();
        // A new empty directory per test, so no saved account or local database carries over
        // between tests.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Default settings; a test that needs more calls Settings again before Start, which
        // overwrites this file.
        Settings("");
    }

    /// <summary>Remote settings pointing at this test's service, with any extra keys.</summary>
    protected void Settings(string extra)
    {
        string url = "http://127.0.0.1:" + port + "/api/";
        string file = Path.Combine(Application.persistentDataPath, "remote-settings.json");
        // extra is spliced in raw after the isLock member, so it must be empty or JSON members
        // each ending in a comma.
        File.WriteAllText(file, "{\"url_server_backup\":\"" + url + "\",\"isLock\":false," + extra + "\"user_config\":{\"link\":\"" + url
            + "SaveUserInfoMobile\",\"id\":\"UserId\",\"username\":\"UserName\",\"displayname\":\"DisplayName\",\"level\":\"Level\",\"phone\":\"Phone\"}}");
        Environment.SetEnvironmentVariable("UNITY_REMOTE_SETTINGS", file);
    }

    /// <summary>
    /// Builds a new Player each call, so a second Start in one test acts as a restart over the same
    /// data directory.
    /// </summary>
    protected string Start()
    {
        player = new Player();
        return player.Screen();
    }

    protected string Run(params string[] actions)
    {
        string screen = null;
        foreach (string action in actions)
        {
            // Only the screen after the last action is returned; with no actions the result is
            // null.
            screen = player.Run(action);
        }
        return screen;
    }

    protected string Login(string user, string pass = "123456")
    {
        return Run("LLogin.inpUsername=" + user, "LLogin.inpPass=" + pass, "LLogin.ButtonLoginClickListener");
    }

    protected static T Layer<T>() where T : UILayer
    {
        return UILayerController.Instance.GetLayer<T>();
    }

    protected static bool IsTop(UILayerKey key)
    {
        return UILayerController.Instance.IsCurrentLayer(key);
    }

    public void Dispose()
    {
        server.Stop();
        PlayerLoop.DestroyAll();
    }
}
