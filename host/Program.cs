// The start: builds the scenes and prefabs, starts the devices on the Menu scene and reads one
// command a line from standard input.
using System;
using System.IO;

static class Program
{
    static int Main(string[] args)
    {
        int devices = 1;
        string data = Path.Combine(Environment.CurrentDirectory, "data");
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--devices") devices = int.Parse(args[++i]);
            else if (args[i] == "--data") data = args[++i];
        }
        var game = new Commands(devices, data, Console.Out);
        string line;
        while (!game.Ended && (line = Console.ReadLine()) != null) game.Run(line);
        game.Run("quit");
        return 0;
    }
}
