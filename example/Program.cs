// The start: `dotnet run --project example [-- --seed N --reward-stars N]`, then one command a line.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int seed = 1;
        int rewardStars = 0;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--seed")
            {
                seed = int.Parse(args[i + 1]);
            }
            else if (args[i] == "--reward-stars")
            {
                rewardStars = int.Parse(args[i + 1]);
            }
        }
        var game = new Game(seed);
        game.GrantRewardStars(rewardStars);
        Console.WriteLine("scene loaded; commands: call, wait, key escape, mouse, touch, hit, enter, pause, resume, quit, screen, show, get, toggle");
        string line;
        while (!EngineHost.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            game.Run(line);
        }
        Game.rewardServer.Stop();
        return 0;
    }
}
