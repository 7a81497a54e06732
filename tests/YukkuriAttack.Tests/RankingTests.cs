/*
 * Tests the high-score ranking from end to end. Each test starts a RankingServer on an unused
 * loopback port and seeds it by posting mode=regist form bodies. It then boots the game from a
 * location on that same host and port, and drives it through plugin.Run commands. WaitFor advances
 * frames and gathers the printed `show` output until the expected text appears, so assertions
 * search everything printed along the way. The tests cover the ranking shown in best-first order,
 * posting a named score into its place, and recovery after a server error word or an unreachable
 * server.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Controls;
using SilverlightHost;
using Xunit;

namespace YukkuriAttack.Tests
{
    public class RankingTests
    {
        /// <summary>
        /// Binding to port 0 lets the OS pick an unused port; the listener is stopped before
        /// returning so the caller can bind that number itself.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Starts the ranking stand-in; returns the application's location beside it.</summary>
        private static string StartServer(params string[] rows)
        {
            int port = FreePort();
            // The instance is not kept, so the posts below only work if the constructor leaves the
            // server listening.
            new RankingServer.Server(port);
            using (var client = new HttpClient())
            {
                foreach (string row in rows)
                {
                    // Blocking on .Result and calling EnsureSuccessStatusCode registers each row
                    // in order, and throws on a failed post before the game starts.
                    client.PostAsync("http://localhost:" + port + "/ClientBin/ranking.cgi", new StringContent("mode=regist&" + row)).Result.EnsureSuccessStatusCode();
                }
            }
            // The game location shares host, port and the ClientBin path with ranking.cgi, so the
            // game talks to the server seeded above.
            return "http://localhost:" + port + "/ClientBin/YukkuriAttack.xap";
        }

        /// <summary>Runs frames until `show` prints the text; returns all that was printed meanwhile.</summary>
        private static string WaitFor(Plugin plugin, string text)
        {
            var printed = new StringBuilder();
            var clock = Stopwatch.StartNew();
            // After 20 seconds the loop gives up and returns whatever was printed, so the caller's
            // Assert.Contains fails and shows that output.
            while (!printed.ToString().Contains(text) && clock.Elapsed < TimeSpan.FromSeconds(20))
            {
                Thread.Sleep(10);
                // Output is appended rather than replaced, so text from earlier frames stays in
                // the result.
                printed.Append(plugin.Run("frames 1", "show"));
            }
            return printed.ToString();
        }

        private static Button SubmitButton(Plugin plugin)
        {
            // The button is looked up inside HighScoreControl's own name scope, not the page's.
            return (Button)((FormPostingHighScore)plugin.Page.FindName("HighScoreControl")).FindName("BtnSubmit");
        }

        [Fact]
        public void TheTitleShowsTheRankingBestFirst()
        {
            var plugin = Game.Start(StartServer("name=bob&score=500", "name=alice&score=12345"));
            plugin.Run("click HighScoreButton");
            // The rows were posted as 500 then 12345, yet 12345 comes first and is printed with
            // thousands separators.
            Assert.Contains("DataGridRanking: 2 rows\n    1 | 12,345 | alice\n    2 | 500 | bob\n", WaitFor(plugin, "2 rows"));
            Assert.Contains("DataGridRanking: 2 rows (hidden)", plugin.Run("click ButtonClose", "show"));
        }

        [Fact]
        public void ANewHighScoreIsPostedWithANameAndRankedInItsPlace()
        {
            // Scores of 99999999 and 1 bracket the score the game earns, so the new entry must
            // land in second place.
            var plugin = Game.StartGame(StartServer("name=top&score=99999999", "name=low&score=1"));
            // Invariant N0 formatting turns 12345 into "12,345", which matches the grid's
            // grouping.
            string score = Game.EatAllCarrots(plugin, 12345).ToString("N0", CultureInfo.InvariantCulture);
            // With the name box still empty, submitting only shows a message box.
            Assert.Contains("MessageBox: Input your name.", plugin.Run("click BtnSubmit"));

            plugin.Run("type TextName kimemaru", "click BtnSubmit");
            string shown = WaitFor(plugin, "3 rows");
            Assert.Contains("    1 | 99,999,999 | top\n    2 | " + score + " | kimemaru\n    3 | 1 | low\n", shown);
            Assert.DoesNotContain("MessageBox", shown);
            Assert.Contains("TextName: \"kimemaru\" (hidden)", shown);
        }

        [Fact]
        public void AnErrorWordOrAMissingServerIsShownAndSubmitIsEnabledAgain()
        {
            var plugin = Game.StartGame(StartServer());
            Game.EatAllCarrots(plugin, 12345);
            ((FormPostingHighScore)plugin.Page.FindName("HighScoreControl")).Score = "12,345";
            plugin.Run("type TextName kimemaru", "click BtnSubmit");
            // Submit is disabled as soon as the request is sent.
            Assert.False(SubmitButton(plugin).IsEnabled);
            Assert.Contains("MessageBox: BADSCORE", WaitFor(plugin, "MessageBox"));
            Assert.True(SubmitButton(plugin).IsEnabled);

            // The freshly probed port has no server listening, so the post fails with a
            // WebException.
            plugin = Game.StartGame("http://localhost:" + FreePort() + "/ClientBin/YukkuriAttack.xap");
            Game.EatAllCarrots(plugin, 12345);
            plugin.Run("type TextName kimemaru", "click BtnSubmit");
            Assert.Contains("MessageBox: System.Net.WebException", WaitFor(plugin, "MessageBox"));
            Assert.True(SubmitButton(plugin).IsEnabled);
            // Cancel hides the form while keeping the typed name.
            Assert.Contains("TextName: \"kimemaru\" (hidden)", plugin.Run("click BtnCancel", "show"));
        }
    }
}
