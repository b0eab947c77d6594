using System;

/// <summary>
/// dotnet run --project example -- LEVEL [COMMAND...]: loads LEVEL, then runs each command, printing
/// the level and the screen after each.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: LEVEL [NAME[:ARG] | click:OBJECT | touch:OBJECT | key:Escape | wait:SECONDS | load:LEVEL]...");
            return;
        }
        Host.Load(args[0]);
        Console.WriteLine(Host.Show());
        for (int i = 1; i < args.Length; ++i)
        {
            Console.WriteLine("> " + args[i]);
            Console.WriteLine(Host.Run(args[i]));
        }
    }
}
