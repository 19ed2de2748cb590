/*
 * Reads and writes whole text files by name under Application.persistentDataPath; loading a
 * missing file gives null, and writing replaces what the file held.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Text files under the app's data folder.
/// </summary>
public static class FileHelper
{
    public static string LoadTextFromFile(string name)
    {
        string path = Path.Combine(Application.persistentDataPath, name);
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    public static void WriteTextToFile(string name, string text)
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, name), text);
    }
}
