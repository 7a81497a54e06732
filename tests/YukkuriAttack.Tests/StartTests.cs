/*
 * Boots the title screen, then checks the default high score of 10,000 and the starting count of
 * ten carrots. It then moves the mouse and runs ten frames to steer Kimemaru. The printed sprite
 * corner is turned back into the feet point by adding 30 and 60, and that point must sit partway
 * along the straight line from the centre to the pointer.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace YukkuriAttack.Tests
{
    public class StartTests
    {
        [Fact]
        public void TitleShowsHighScoreAndStartLetsKimemaruFollowAClick()
        {
            var plugin = Game.Start();
            Assert.Contains("page: Title\n  TextBlockHighScore: \"10,000\"", plugin.Run("show"));

            string shown = plugin.Run("click StartButton", "show");
            Assert.Contains("page: GameScreen", shown);
            Assert.Contains("CarrotNumText: \"10\"", shown);
            // Kimemaru starts at the centre (320, 240); its 60 x 60 sprite hangs above its feet.
            Assert.Contains("KimeMaru at (290, 180)", shown);

            shown = plugin.Run("mouse 100 100", "frames 10", "show");
            Match m = Regex.Match(shown, @"KimeMaru at \(([\d.]+), ([\d.]+)\)");
            double x = double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) + 30;
            double y = double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) + 60;
            // After ten frames Kimemaru has moved but has not yet reached (100, 100), so both
            // coordinates fall strictly between the start and the target.
            Assert.InRange(x, 100, 319);
            Assert.InRange(y, 100, 239);
            // Moving straight toward (100, 100): 220 across for every 140 up.
            Assert.Equal(220.0 / 140.0, (320 - x) / (240 - y), 2);
        }
    }
}
