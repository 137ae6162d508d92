// The start: does the engine's part and no more. It creates the first object the engine would create,
// runs frames printing the log, and passes typed input on as clicks.
// Usage: dotnet run --project player [-- --data DIR]; then one command a line: frames N | click NAME | quit
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using ZenmeNia;

public static class Program
{
    public static void Main(string[] args)
    {
        var data = args.Length > 1 && args[0] == "--data" ? args[1] : Path.Combine(Environment.CurrentDirectory, "player-data");
        Directory.CreateDirectory(data);
        Player.Echo = true;
        Player.ResourcesFolder = GameTables.FindResourcesFolder();
        Player.Reset(data);
        GameTables.Register();
        new GameObject("TallenorRoot").AddComponent<TallenorRoot>();
        Player.Step(60);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) continue;
            switch (parts[0])
            {
                case "quit": return;
                case "frames":
                    Player.Step(parts.Length > 1 && int.TryParse(parts[1], out var n) ? n : 1);
                    break;
                case "click":
                    var go = parts.Length > 1 ? GameObject.Find(parts[1]) : null;
                    if (go == null) Console.WriteLine("no active object named " + (parts.Length > 1 ? parts[1] : ""));
                    else { Player.Click(go); Player.Step(1); }
                    break;
                default:
                    Console.WriteLine("commands: frames N | click NAME | quit");
                    break;
            }
        }
    }
}
