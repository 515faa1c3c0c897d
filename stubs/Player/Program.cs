// Stands in for Unity's player: the program's entry point.
using System;
using System.Collections.Generic;
using System.IO;

namespace PlayerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            PlayerOptions options;
            try
            {
                options = PlayerOptions.Parse(args);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine("usage: Player [--server URL] [--save DIR] [--scene NAME] [--script FILE]");
                return 2;
            }

            IEnumerable<string> lines = options.ScriptFile != null ? File.ReadLines(options.ScriptFile) : ReadLines(Console.In);
            PlayerHost.Run(options, lines, Console.Out);
            return 0;
        }

        static IEnumerable<string> ReadLines(TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
                yield return line;
        }
    }
}
