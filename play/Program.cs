using System;
using UnityEngine.SceneManagement;

// The start: settings from the environment and the first argument, then one input line at a time.
string url = Environment.GetEnvironmentVariable("TRIPPLE_SERVER") ?? "http://127.0.0.1:5080/";
int credit = int.Parse(Environment.GetEnvironmentVariable("TRIPPLE_CREDIT") ?? "1000");
string tickets = Environment.GetEnvironmentVariable("TRIPPLE_TICKETS") ?? "tickets";

using Scene scene = new Scene(url, args.Length > 0 ? args[0] : "player", credit, tickets);
Console.WriteLine(scene.Screen());
for (string line; SceneManager.loadedScene != "LY" && (line = Console.ReadLine()) != null;)
{
    Console.WriteLine("> " + line);
    try
    {
        scene.Command(line);
    }
    catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine(e.Message);
        continue;
    }
    Console.WriteLine(scene.Screen());
}
