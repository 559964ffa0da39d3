// The start: opens the main menu and reads typed commands, one a line, until the input ends.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {

    public static void Main(string[] args) {
        // Each flag is on only when that exact word is among the arguments, such as "2p"; they are
        // set before Scenes.Start because the Game builder reads them when it builds the fight.
        gameLoop.is2Player = args.Contains("2p");
        gameLoop.isRealtime = args.Contains("realtime");
        gameLoop.is3BottonEnabled = args.Contains("3buttons");
        Scenes.Start();

        string line;
        while ((line = Console.ReadLine()) != null) {
            Console.WriteLine("> " + line);
            // Splitting into at most two trimmed parts keeps the rest of the line whole as the
            // argument: "click Pause" gives "click" and "Pause", while a blank line gives no
            // words, so FirstOrDefault yields null and the null case skips it.
            string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            string argument = words.Length > 1 ? words[1] : "";
            switch (words.FirstOrDefault()) {
                case null:
                    break;
                case "click":
                    Engine.Click(argument);
                    break;
                case "wait":
                    // Parsing with the invariant culture makes "1.5" mean one and a half seconds
                    // whatever the machine's locale.
                    if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                        Engine.Wait(seconds);
                    else
                        Console.WriteLine("wait takes seconds, such as: wait 1.5");
                    break;
                case "look":
                    Console.Write(Engine.Look());
                    break;
                case "scene":
                    Engine.LoadScene(argument);
                    break;
                default:
                    Console.WriteLine("Unknown command " + words[0] + "; the commands: click NAME, wait SECONDS, look, scene NAME");
                    break;
            }
        }
    }
}
