// The example host: dotnet run --project example [-- --data DIR] [--debug] [--demo] [--scene NAME], then commands on stdin.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = null, scene = null;
        bool debug = false, demo = false;
        // Arguments are read in order, and a flag that takes a value also takes the next argument,
        // so "--data" as the last argument, or any unknown argument, ends in the usage message and
        // exit code 2.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
                data = args[++i];
            else if (args[i] == "--scene" && i + 1 < args.Length)
                scene = args[++i];
            else if (args[i] == "--debug")
                debug = true;
            else if (args[i] == "--demo")
                demo = true;
            else
            {
                Console.Error.WriteLine("usage: Example [--data DIR] [--debug] [--demo] [--scene NAME]");
                return 2;
            }
        }

        Host.Start(data, debug, scene, demo);
        string line;
        // Host.Finished is checked before each read, so no line is read once it is true; the end
        // of input, when ReadLine returns null, also ends the loop with exit code 0.
        while (!Host.Finished && (line = Console.ReadLine()) != null)
            Host.Execute(line);
        return 0;
    }
}
