// The start: a console host that plays the engine's part and runs typed commands (see README).
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Boot();
        using (TextReader reader = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
        {
            Host.RunScript(reader);
        }
    }
}
