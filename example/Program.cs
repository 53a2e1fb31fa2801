// Starts the game: loads "Splash", or the scene named as the first argument, then reads one command
// a line and shows the scene after a second of frames.
using System;
using TMPro.Examples;
using UnityEngine;

Host.Load(args.Length > 0 ? args[0] : "Splash");
if (args.Length > 1) GameObject.Find("Benchmark03").GetComponent<Benchmark03>().SpawnType = int.Parse(args[1]);
do
{
    Host.Run();
    Console.WriteLine(Host.Show());
} while (Engine.Scene == "Splash");
for (string line; (line = Console.ReadLine()?.Trim()) != null && line != "quit";)
{
    Console.WriteLine("> " + line);
    Host.Command(line);
    Host.Run();
    Console.WriteLine(Host.Show());
}
