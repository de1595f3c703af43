// The Unity player's part: loads the scene (one placeholder root "Global" carrying the scene's
// scripts), then reads one command a line from standard input and prints the screen after each.
using System;
using System.Globalization;
using UnityEngine;
using UnityStandIn;

public static class Program
{
    public static void Main()
    {
        // The three scripts are added in this order to the root that Player.LoadScene finds or
        // makes under "Global". The first frame then sends each of them Start before the opening
        // screen is printed.
        Player.LoadScene("Global", typeof(Global), typeof(TDGAManager), typeof(UnityAdsManager));
        Player.RunFrame();
        Console.Write(Player.Screen());
        string line;
        // The loop stops at the end of input, or once a "quit" command has set Player.Ended.
        while (!Player.Ended && (line = Console.ReadLine()) != null)
        {
            // The line splits into at most three pieces: the command, one word, and the rest of
            // the line with its inner spaces kept. So "type Name/Field hello world" gives the text
            // "hello world".
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                Run(words);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + e.Message);
                continue;
            }
            Console.Write(Player.Screen());
        }
        // When input runs out first, quitting here still broadcasts OnApplicationQuit and prints
        // the last screen.
        if (!Player.Ended)
        {
            Player.Quit();
            Console.Write(Player.Screen());
        }
    }

    // A path may hold spaces ("Scroll View"), so it runs to the end of the line.
    private static string Rest(string[] words) { return string.Join(" ", words, 1, words.Length - 1); }

    /// <summary>
    /// With the invariant culture, "0.5" parses the same on every machine locale.
    /// </summary>
    private static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    private static void Run(string[] words)
    {
        switch (words[0])
        {
            case "tap": Player.Tap(Rest(words)); break;
            case "press": Player.Press(Rest(words)); break;
            case "release": Player.Release(Rest(words)); break;
            // The path is a single word here, so it cannot hold spaces. Without text, the field is
            // set to empty.
            case "type": Player.Type(words[1], words.Length > 2 ? words[2] : ""); break;
            case "drag":
                // The pieces are joined again and split on spaces to get four numbers. "drag 10 20
                // 30 40" drags from (10, 20) to (30, 40); extra numbers are ignored.
                string[] p = string.Join(" ", words, 1, words.Length - 1).Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Player.Drag(Number(p[0]), Number(p[1]), Number(p[2]), Number(p[3]));
                break;
            case "key":
                if (words[1] != "escape") throw new ArgumentException("Only the escape key is known");
                Player.Key(KeyCode.Escape);
                break;
            case "wait": Player.Wait(Number(words[1])); break;
            case "pause": Player.Pause(); break;
            case "resume": Player.Resume(); break;
            case "quit": Player.Quit(); break;
            default: throw new ArgumentException("Unknown command " + words[0]);
        }
    }
}
