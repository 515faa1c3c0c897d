// Stands in for Unity's player: the start-up options (--server, --save, --scene, --script).
using System;
using System.Collections.Generic;
using System.IO;

namespace PlayerStandIn
{
    public class PlayerOptions
    {
        public string ServerUrl;
        public string SaveFolder = Path.Combine(Path.GetTempPath(), "player-standin-save");
        public string Scene;
        public string ScriptFile;

        public static PlayerOptions Parse(string[] args)
        {
            PlayerOptions options = new PlayerOptions();
            for (int i = 0; i < args.Length; i++)
            {
                // Unity's player leaves unknown arguments alone; this parser throws on them.
                if (i + 1 >= args.Length)
                    throw new ArgumentException("missing value after " + args[i]);
                switch (args[i])
                {
                    case "--server": options.ServerUrl = args[++i]; break;
                    case "--save": options.SaveFolder = Path.GetFullPath(args[++i]); break;
                    case "--scene": options.Scene = args[++i]; break;
                    case "--script": options.ScriptFile = args[++i]; break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            return options;
        }
    }
}
