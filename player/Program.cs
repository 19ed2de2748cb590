// Host example: the player on the terminal, one action a line from standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Application.persistentDataPath = Environment.GetEnvironmentVariable("APP_DATA_PATH") ?? Path.Combine(Environment.CurrentDirectory, "data");
        Directory.CreateDirectory(Application.persistentDataPath);
        var player = new Player();
        Console.Write(player.Screen() + "> ");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length > 0)
            {
                Console.Write(player.Run(line));
            }
            Console.Write("> ");
        }
    }
}
