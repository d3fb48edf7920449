using System;

namespace GameHost
{
    /// <summary>Starts at "Title" and reads a player's touches as commands, one a line.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = "game.prefs";
            // "--prefs PATH" may repeat and the last one wins. A final "--prefs" with no value is
            // ignored.
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--prefs") prefs = args[i + 1];
            Host host = new Host(prefs);
            // Only messages starting "ERROR" reach stderr. It is set after Host is built, so it
            // does not see messages from loading "Title".
            UnityEngine.Engine.LogHandler = m => { if (m != null && m.StartsWith("ERROR")) Console.Error.WriteLine(m); };
            Console.WriteLine(host.Execute("show"));
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                string output = host.Execute(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            // Reached on quit and at end of input alike, so prefs are saved either way.
            UnityEngine.PlayerPrefs.Save();
            return 0;
        }
    }
}
