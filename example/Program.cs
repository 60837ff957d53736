// Runs the game as the Unity player would: loads Preload, then reads commands, one a line, from standard input.
using System;
using System.Linq;
using AudienceNetwork;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Engine.Load builds a scene only from a builder registered under its name, and prints an
        // error for an unknown one, so registration has to come before loading Preload.
        Scenes.Register();
        Engine.Load("Preload");
        string line;
        // End of input also stops the loop, because ReadLine then returns null.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // Repeated spaces give no empty words, so a blank line has zero words and is skipped.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            // A bad number (FormatException), a missing word (IndexOutOfRangeException) or an
            // unknown key name (ArgumentException) prints the line and the loop goes on; any other
            // exception ends the program.
            try { Command(words); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("bad command: " + line);
            }
        }
    }

    static void Command(string[] words)
    {
        switch (words[0])
        {
            case "frames":
                Engine.Run(int.Parse(words[1]));
                return;
            case "key":
                Engine.Press(Enum.Parse<KeyCode>(words[1]));
                // Two frames cover the press: the key is down in the first frame and up in the
                // second.
                Engine.Run(2);
                return;
            // A nofill for any other service falls through to unknown command; with no second word
            // the guard itself throws, and the line is reported as bad.
            case "nofill" when words[1] == "admob":
                MobileAds.NoFill = true;
                return;
            case "nofill" when words[1] == "facebook":
                AudienceNetworkAds.NoFill = true;
                return;
            case "show":
                foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy)) Console.WriteLine(Show(o));
                return;
            case "click":
            case "call":
            case "move":
                // Only active objects are found, by exact name, and the first one is taken when
                // several share it.
                var target = GameObject.Find(words[1]);
                if (!target) Console.WriteLine("no object " + words[1]);
                else if (words[0] == "move") target.transform.position = new Vector3(float.Parse(words[2]), float.Parse(words[3]), float.Parse(words[4]));
                else
                {
                    // click sends OnMouseDown with no argument; call sends the named method, and a
                    // fourth word is parsed as an int argument, so "call Board Deal 3" passes 3
                    // and "call Board Deal" passes nothing.
                    string method = words[0] == "click" ? "OnMouseDown" : words[2];
                    if (!target.SendMessage(method, words.Length > 3 ? int.Parse(words[3]) : null))
                        Console.WriteLine("no method " + method + " on " + words[1]);
                }
                return;
        }
        Console.WriteLine("unknown command: " + string.Join(' ', words));
    }

    /// <summary>
    /// Builds one line for each object: its name and position, then its text with line breaks
    /// turned into spaces, its sprite name and its URL, each only when present.
    /// </summary>
    static string Show(GameObject o)
    {
        var line = "  " + o.name + " " + o.transform.position;
        var text = o.GetComponent<Text>();
        if (text) line += " text \"" + text.text?.Replace('\n', ' ') + "\"";
        // A SpriteRenderer with no sprite falls back to an Image's sprite.
        var sprite = o.GetComponent<SpriteRenderer>()?.sprite ?? o.GetComponent<Image>()?.sprite;
        if (sprite) line += " sprite " + sprite.name;
        var launcher = o.GetComponent<WebLauncher>();
        if (launcher && launcher.URL != null) line += " url " + launcher.URL;
        return line;
    }
}
