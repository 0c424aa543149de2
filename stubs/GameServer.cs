// Stand-in for the game server and the channel SDK, which can't be had here: they keep and print what reaches them, and answer nothing.
using System;
using System.Collections.Generic;
using System.Linq;

public static class GameServer
{
    /// <summary>
    /// Each request received, in order, as "Name(value, ...)"; a list shows as [id, ...].
    /// </summary>
    public static readonly List<string> Requests = new List<string>();

    public static void Receive(string name, params object[] values)
    {
        string request = name + "(" + string.Join(", ", values.Select(v => v is IEnumerable<int> ? "[" + string.Join(", ", (IEnumerable<int>)v) + "]" : v ?? "null")) + ")";
        Requests.Add(request);
        Console.WriteLine("server <- " + request);
    }
}

public static class AndroidGameSdk
{
    public static int exitCount;

    public static void exitSdk()
    {
        exitCount++;
        Console.WriteLine("sdk: exitSdk");
    }
}
