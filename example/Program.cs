/*
 * Drives the level from standard input until input ends or the game calls Application.Quit. Each
 * line that is not blank and does not start with # goes to Run, which parses a frame count plus
 * held keys and axis values, sets them through Input, steps the engine that many frames and then
 * releases them. After a successful run, Status prints the frame, player position, HUD texts,
 * weapon slot, on-screen message and each enemy's health. A line Run rejects is echoed as
 * unreadable and changes nothing.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the level, then runs frames on lines of typed input, "FRAMES [HELD...]", and
/// prints one status line after each.
/// </summary>
public static class Program
{
    /// <summary>
    /// These are the axis names as Input stores them. Run accepts them typed without spaces and
    /// with Mouse ScrollWheel shortened to Scroll, as in MouseX=0.5 or Scroll=-1.
    /// </summary>
    static readonly string[] Axes = { "Horizontal", "Vertical", "Mouse X", "Mouse Y", "Mouse ScrollWheel" };

    public static void Main()
    {
        Level.Build();
        string line;
        while (!Application.quitCalled && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#")) continue;
            Console.WriteLine(Run(line) ? Status() : "can't read: " + line);
        }
    }

    /// <summary>Holds the line's keys and axes for its frames; false if the line can't be read.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The first word must be a whole frame count of zero or more. A count of 0 still applies
        // the input and releases it without stepping.
        if (!int.TryParse(words[0], out int frames) || frames < 0) return false;
        var keys = new KeyCode[words.Length - 1];
        var axes = new float[Axes.Length];
        for (int i = 1; i < words.Length; i++)
        {
            string[] pair = words[i].Split('=');
            int axis = Array.FindIndex(Axes, a => a.Replace(" ", "").Replace("MouseScrollWheel", "Scroll") == pair[0]);
            // A word with one = and a known axis name sets that axis; anything else must be a
            // single defined KeyCode name, such as Space. IsDefined is needed because
            // Enum.TryParse also accepts numbers that name no member. An axis with an unreadable
            // value, or an unknown name with =, rejects the whole line.
            if (pair.Length == 2 && axis >= 0 && float.TryParse(pair[1], out float value)) axes[axis] = value;
            else if (pair.Length != 1 || !Enum.TryParse(pair[0], out keys[i - 1]) || !Enum.IsDefined(keys[i - 1])) return false;
        }
        // Input is touched only after every word has parsed, so a rejected line leaves nothing
        // held. A newly held key counts as down only in the first frame, because Step clears the
        // down set at its end.
        for (int i = 0; i < Axes.Length; i++) Input.SetAxis(Axes[i], axes[i]);
        foreach (KeyCode key in keys) Input.SetKey(key, true);
        // The loop stops early once the game has called Application.Quit.
        for (int f = 0; f < frames && !Application.quitCalled; f++) Engine.Step();
        // Everything is released afterwards, so no key or axis carries over into the next line.
        foreach (KeyCode key in keys) Input.SetKey(key, false);
        for (int i = 0; i < Axes.Length; i++) Input.SetAxis(Axes[i], 0);
        return true;
    }

    static string Status()
    {
        // Find skips inactive and destroyed objects, so this needs an active object named Player.
        var player = GameObject.Find("Player").GetComponent<playerScript>();
        // An enemy that Find no longer returns, or that lacks an enemyScript, is shown as gone;
        // otherwise its health is shown rounded to a whole number.
        string enemies = string.Join(" ", Level.EnemyNames.Select(n =>
            n + " " + (GameObject.Find(n)?.GetComponent<enemyScript>() is enemyScript e ? e.health.ToString("0") : "gone")));
        return $"frame {Time.frameCount} pos {player.transform.position} health {player.statusHealth.text} " +
            $"ammo {(player.statusAmmo.text == "" ? "-" : player.statusAmmo.text)} slot {player.curWeaponIndex} " +
            $"msg {Level.Message() ?? "-"} | {enemies}" + (Application.quitCalled ? " | quit" : "");
    }
}
