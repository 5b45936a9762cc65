// The host: does Unity's part. Registers the scene builders, loads scene 0 and runs frames, feeding the scripted
// gamepad and keyboard input, and prints once a game second what the screen shows.
// Usage: Example <map.png> <input.txt> <seconds>
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class Program
{
    static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register(args[0]);
        // Each line: "<seconds> <player id> <x> <z>" sets that player's axes 0 and 1 from then on; "<seconds> Space".
        var input = File.ReadAllLines(args[1]).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(w => w.Length > 1).ToList();
        float end = float.Parse(args[2]);
        Engine.Load(0);
        while (Time.time < end)
        {
            foreach (var w in input.Where(w => float.Parse(w[0]) <= (Time.frameCount + 1) * Engine.FrameTime).ToList())
            {
                input.Remove(w);
                if (w[1] == "Space")
                    Input.Press(KeyCode.Space);
                else
                {
                    var player = ReInput.players.GetPlayer(int.Parse(w[1]));
                    player.axes[0] = float.Parse(w[2]);
                    player.axes[1] = float.Parse(w[3]);
                }
            }
            Engine.Frame();
            if (Time.frameCount % 60 == 0) Console.WriteLine(Screen());
        }
    }

    static string Screen()
    {
        var line = $"[{Time.time:F0} s, scene {Engine.Scene}]";
        if (Engine.Scene == 0)
        {
            var basics = Object.FindObjectOfType<Basics>();
            return line + $" cube A {basics.cubeA.position}, cube B {basics.cubeB.position}";
        }
        var ui = Object.FindObjectOfType<GameUI>();
        line += $" {ui.scoreText.text}, clock {ui.timeText.text}";
        foreach (var c in Object.FindObjectsOfType<Character>()) line += $" | {c.scoreText.text} at {c.transform.position}";
        line += $" | pac power {Object.FindObjectOfType<Slider>().value:F2}";
        line += " | spotlight " + (Object.FindObjectOfType<ToggleLightInRange>().parentLight.GetComponent<Light>().enabled ? "on" : "off");
        var ready = Object.FindObjectOfType<Destroyer>();
        if (ready != null) line += " | " + ready.GetComponent<TMP_Text>().text;
        // The leaderboard rows, once shown.
        foreach (var row in Scenes.Rows()) line += " | #" + row;
        return line;
    }
}
