using System;
using UnityEngine;

/// <summary>
/// Starts the game: dotnet run --project example -- [--seed N] [--data DIR] [--screen WxH], then
/// one command a line on standard input until "quit" or the end of input.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        int? seed = null;
        string data = "data";
        int width = 720, height = 1280;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--seed")
                seed = int.Parse(args[i + 1]);
            else if (args[i] == "--data")
                data = args[i + 1];
            else if (args[i] == "--screen")
            {
                string[] size = args[i + 1].Split('x');
                width = int.Parse(size[0]);
                height = int.Parse(size[1]);
            }
        }
        Scenes.Register();
        Host.Start(seed, data, width, height);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.Write(Host.Run(line));
    }
}
