/*
 * The start on the stand-ins: "example TIMELINE" loads scene 0 and plays the timeline's gamepad
 * inputs; "example --menu PATH" calls the game's [MenuItem] of that path, as the editor's menu.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length == 2 && args[0] == "--menu")
        {
            return Menu(args[1]) ? 0 : 1;
        }
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: example TIMELINE | example --menu PATH");
            return 2;
        }
        Scenes.Register();
        Host.LoadFirstScene();
        Play(File.ReadLines(args[0]));
        return 0;
    }

    // Runs frames on what is loaded. "SECONDS NAME VALUE" sets a gamepad input, "SECONDS dump"
    // prints the screen, '#' starts a comment. A line applies once Host.Time reaches its time,
    // before the next frame; the frames stop at the last line.
    public static void Play(IEnumerable<string> timelineLines)
    {
        List<(float time, string name, float value)> steps = new List<(float, string, float)>();
        foreach (string line in timelineLines)
        {
            string[] part = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (part.Length == 0)
            {
                continue;
            }
            if (part.Length != (part[1] == "dump" ? 2 : 3))
            {
                throw new FormatException("Timeline line not understood: " + line);
            }
            float value = part.Length == 3 ? float.Parse(part[2], CultureInfo.InvariantCulture) : 0;
            steps.Add((float.Parse(part[0], CultureInfo.InvariantCulture), part[1], value));
        }
        steps = steps.OrderBy(s => s.time).ToList();
        for (int next = 0; ; Host.Frame())
        {
            for (; next < steps.Count && Host.Time >= steps[next].time - 0.0001f; next++)
            {
                if (steps[next].name == "dump")
                {
                    Host.Print(Host.Screen());
                }
                else
                {
                    Host.SetInput(steps[next].name, steps[next].value);
                }
            }
            if (next == steps.Count)
            {
                return;
            }
        }
    }

    public static bool Menu(string path)
    {
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (method.GetCustomAttribute<MenuItem>()?.path == path)
                {
                    method.Invoke(null, null);
                    return true;
                }
            }
        }
        Console.Error.WriteLine("No menu item " + path);
        return false;
    }
}
