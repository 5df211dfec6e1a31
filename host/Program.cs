// The example host's start: `dotnet run --project host [SCENE]` reads commands from standard input,
// one a line (see README), and starts in NewOverworld unless a scene is named.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        var session = new HostSession(Console.Out, args.Length > 0 ? args[0] : "NewOverworld");
        string line;
        while ((line = Console.ReadLine()) != null && session.Run(line)) {
        }
    }
}
