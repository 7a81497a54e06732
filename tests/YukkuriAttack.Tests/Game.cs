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
                EmptyStore();
            }
            Plugin plugin = null;
            Printed(() => plugin = new Plugin(source));
            // Tests run frames as fast as they go, not at the game's 60 a second.
            System.Windows.Application.Current.Host.Settings.MaxFrameRate = 100000;
            return plugin;
        }

        /// <summary>Deletes the kept high score's file.</summary>
        public static void EmptyStore()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                store.DeleteFile(HighScore._fileName);
            }
        }

        /// <summary>Starts a game, as the title's StartButton does.</summary>
        public static Plugin StartGame(string source = Plugin.DefaultSource)
        {
            Plugin plugin = Start(source);
            plugin.Run("click StartButton");
            return plugin;
        }

        /// <summary>Adds a Reimu walking straight, as GameScreen's spawning does.</summary>
        public static Model.Characters.Reimu AddReimu(double x, double y, Model.Characters.Yukkuri.Direction direction)
        {
            var reimu = new Model.Characters.Reimu { direction = direction, move = Move.straight };
            reimu.position = new System.Windows.Point(x, y);
            GameScreen.Instance.AddCharacter(new Sprite.Characters.Reimu(reimu));
            GameScreen.Instance.InstancesYukkuri.Add(reimu);
            return reimu;
        }

        /// <summary>Ends the game; returns its final score (creatures that came by may have been caught).</summary>
        public static int EatAllCarrots(Plugin plugin, int score)
        {
            for (int i = 0; i < 10; i++)
            {
                AddReimu(290, 20 + i * 15, Model.Characters.Yukkuri.Direction.left);
            }
            GameScreen screen = GameScreen.Instance;
            screen.score = score;
            plugin.Run("frames 302");
            return screen.score;
        }

        public static string Text(string name)
        {
            return ((System.Windows.Controls.TextBlock)GameScreen.Instance.FindName(name)).Text;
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
