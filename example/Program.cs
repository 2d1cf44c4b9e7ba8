using System;
using System.Globalization;
using System.IO;

/// <summary>
/// The console host: `dotnet run --project example -- [FILE]` starts the game at its first scene
/// and runs the commands of FILE, or of standard input (wait S, click NAME, drag NAME X Y,
/// set NAME COMPONENT.FIELD VALUE, get NAME COMPONENT.FIELD, key NAME, show). The data folder is GAME_DATA's.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length > 0 && !File.Exists(args[0]))
        {
            Console.Error.WriteLine("no command file " + args[0]);
            return 1;
        }
        Host.Start();
        if (args.Length > 0)
        {
            using (StreamReader file = File.OpenText(args[0]))
                Host.Run(file, true);
        }
        else
        {
            Host.Run(Console.In);
        }
        return 0;
    }
}
