using System;
using System.IO;
using System.IO.IsolatedStorage;
using SilverlightHost;
using Xunit;

// The game's state is static (GameScreen.Instance, HighScore, CompositionTarget): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace YukkuriAttack.Tests
{
    /// <summary>Starts the game through the host and runs host commands, returning what they print.</summary>
    internal static class Game
    {
        public static Plugin Start(string source = Plugin.DefaultSource, bool emptyStore = true)
        {
            if (emptyStore)
            {
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    store.DeleteFile(HighScore._fileName);
                }
            }
            Plugin plugin = null;
            Printed(() => plugin = new Plugin(source));
            return plugin;
        }

        public static string Run(this Plugin plugin, params string[] commands)
        {
            return Printed(() =>
            {
                foreach (string command in commands)
                {
                    plugin.Execute(command);
                }
            });
        }

        private static string Printed(Action action)
        {
            TextWriter old = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(old);
            }
            return output.ToString();
        }
    }
}
