// The start: does the engine's part and no more. It creates the first object the engine would create,
// runs frames printing the log, and passes typed input on as clicks, drags and swipes.
// Usage: dotnet run --project player [-- --data DIR]; then one command a line:
// frames N | click NAME | drag NAME|X,Y TARGET|X,Y | swipe up|down|left|right | tap | press | release | quit
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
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
        PrintScreen();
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
                    PrintScreen();
                    break;
                case "click":
                    var go = parts.Length > 1 ? Pressed(parts[1]) : null;
                    if (go == null) Console.WriteLine("no active object named " + (parts.Length > 1 ? parts[1] : ""));
                    else { Player.Click(go); Player.Step(1); PrintScreen(); }
                    break;
                case "drag":
                    var names = parts.Length > 1 ? parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
                    var from = names.Length == 2 ? GameObject.Find(names[0]) : null;
                    var to = names.Length == 2 ? GameObject.Find(names[1]) : null;
                    // Either end may be a screen point X,Y instead of an object's name.
                    Vector2? fromPoint = names.Length == 2 ? ScreenPoint(names[0], from) : null;
                    Vector2? toPoint = names.Length == 2 ? ScreenPoint(names[1], to) : null;
                    if (fromPoint == null || toPoint == null) Console.WriteLine("drag NAME|X,Y TARGET|X,Y: each an active object or a screen point");
                    else
                    {
                        if (from != null) Player.Drag(from, toPoint.Value, 10);
                        else Player.Drag(fromPoint.Value, toPoint.Value, 10);
                        Player.Step(1); PrintScreen();
                    }
                    break;
                case "swipe":
                    Vector2 dir;
                    if (parts.Length < 2 || !s_Directions.TryGetValue(parts[1].Trim(), out dir)) Console.WriteLine("swipe up|down|left|right");
                    else
                    {
                        var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
                        Player.Drag(centre - dir * 150, centre + dir * 150, 5); Player.Step(1); PrintScreen();
                    }
                    break;
                case "tap":
                case "press":
                case "release":
                    // A touch on the scene (not on a UI object) at the screen's centre; press holds it until release.
                    var at = new Vector2(Screen.width / 2f, Screen.height / 2f);
                    if (parts[0] != "release") Player.PointerDown(at);
                    if (parts[0] != "press") Player.PointerUp(at);
                    Player.Step(1); PrintScreen();
                    break;
                default:
                    Console.WriteLine("commands: frames N | click NAME | drag NAME|X,Y TARGET|X,Y | swipe up|down|left|right | tap | press | release | quit");
                    break;
            }
        }
    }

    /// <summary>
    /// The active object of that name that a click presses: where several have it, the one that a touch
    /// at its point reaches (the top one, as a popup's button over another's).
    /// </summary>
    public static GameObject Pressed(string name)
    {
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            var hit = t.name == name ? Player.Hit(Player.ScreenPoint(t.gameObject)) : null;
            if (hit != null && hit.transform.IsChildOf(t)) return t.gameObject;
        }
        return GameObject.Find(name);
    }

    /// <summary>A drag's end: the screen point X,Y, or where the named object is (null if neither).</summary>
    private static Vector2? ScreenPoint(string end, GameObject go)
    {
        if (go != null) return Player.ScreenPoint(go);
        var xy = end.Split(',');
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
            && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var y)) return new Vector2(x, y);
        return null;
    }

    private static readonly Dictionary<string, Vector2> s_Directions = new Dictionary<string, Vector2>
    {
        { "up", Vector2.up }, { "down", Vector2.down }, { "left", Vector2.left }, { "right", Vector2.right },
    };

    private static readonly Dictionary<Text, string> s_Shown = new Dictionary<Text, string>();

    /// <summary>Nothing is drawn: the texts that the screen shows anew are printed instead.</summary>
    private static void PrintScreen()
    {
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (!text.gameObject.activeInHierarchy || string.IsNullOrEmpty(text.text)) continue;
            if (s_Shown.TryGetValue(text, out var shown) && shown == text.text) continue;
            s_Shown[text] = text.text;
            Console.WriteLine("[Screen] " + text.name + ": " + text.text);
        }
    }
}
